/*
 * Builds a TcpCli whose sessions are LegacyNetSession instances, and adds a SessionOpened event
 * that callers raise by hand through RaiseSessionOpened.
 */
using System.Net.Sockets;

namespace NetConnect
{
    public class CustomTcpCli : TcpCli
    {
        public delegate void SessionOpenedHandler(NetSession s);

        private SessionOpenedHandler sessionOpenedEvent;
        public event SessionOpenedHandler SessionOpened
        {
            add
            {
                sessionOpenedEvent += value;
            }
            remove
            {
                sessionOpenedEvent -= value;
            }
        }

        public CustomTcpCli()
        {
        }

        override protected NetSession CreateSession(Socket client)
        {
            return new LegacyNetSession(this, client);
        }

        /// <summary>
        /// Passes the current _session to the handlers. Before a successful Connect that value is
        /// null.
        /// </summary>
        public void RaiseSessionOpened()
        {
            if (sessionOpenedEvent != null)
            {
                sessionOpenedEvent(_session);
            }
        }
    }
}
