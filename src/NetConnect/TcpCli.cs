/*
 * Keeps one TCP connection to a server and sends messages over it as frames: a text header
 * "type)length)", encoded with the Coder, followed by the body bytes. Connect opens the socket,
 * builds the session through CreateSession and starts reading. It then raises ConnectFailed if any
 * step throws. Received data goes through DecodeBytes, and ValidatePacket hands the session to the
 * RecvData subscribers. OnSessionClosed clears the connection and raises DisConnectedServer.
 * _session and isConnected are shared state that every send checks, so the methods need a
 * successful Connect before anything is sent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;

namespace NetConnect
{
    public class TcpCli : SessionHost
    { 
        /// <summary>
        /// _session and isConnected are always changed together: both are set after a successful
        /// connect, and both are cleared on a failed connect or in OnSessionClosed.
        /// </summary>
        protected NetSession _session;
        protected bool isConnected;
        /// <summary>
        /// Encodes every frame header and decodes received bytes in DecodeBytes. The parameterless
        /// constructor makes it UTF-8.
        /// </summary>
        protected Coder _coder;

        public delegate void ConnectFailedHandler();

        private ConnectFailedHandler connectFailedEvent;
        public event ConnectFailedHandler ConnectFailed
        {
            add
            {
                connectFailedEvent += value;
            }
            remove
            {
                connectFailedEvent -= value;
            }
        }

        public delegate void CloseConnectEventHandler();

        private CloseConnectEventHandler disConnectedServerEvent;
        public event CloseConnectEventHandler DisConnectedServer
        {
            add
            {
                disConnectedServerEvent += value;
            }
            remove
            {
                disConnectedServerEvent -= value;
            }
        }

        public delegate bool ReceiveDataHandler(NetSession s);

        private ReceiveDataHandler recvDataEvent;
        public event ReceiveDataHandler RecvData
        {
            add
            {
                recvDataEvent += value;
            }
            remove
            {
                recvDataEvent -= value;
            }
        }

        public NetSession ClientSession
        {
            get { return _session; }
        }

        public bool IsConnected
        {
            get { return isConnected; }
        }

        public Coder Coder
        {
            get
            {
                return _coder;
            }
        }

        public TcpCli()
        {
            _coder = new Coder(Coder.EncodingMothord.UTF8);
        }

        public TcpCli(Coder coder)
        {
            _coder = coder;
        }

        /// <summary>
        /// Closes any current session first, so reconnecting raises DisConnectedServer before the
        /// new attempt starts.
        /// </summary>
        public void Connect(string ip, int port)
        {
            if (IsConnected)
            {
                OnSessionClosed(_session);
            }

            try
            {
                Socket client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                client.Connect(ip, port);
                _session = CreateSession(client);
                this.isConnected = true;
                _session.BeginRead();
            }
            catch (Exception)
            {
                // An exception from the socket connect, CreateSession or BeginRead is caught here
                // and is not rethrown. The client is left disconnected and ConnectFailed is
                // raised.
                _session = null;
                isConnected = false;

                if (connectFailedEvent != null)
                {
                    connectFailedEvent();
                }
            }
        }

        /// <summary>
        /// While disconnected the data is dropped with no error, so every message helper built on
        /// this does nothing in that state.
        /// </summary>
        public void Send(byte[] data)
        {
            if (isConnected)
            {
                _session.Send(data);
            }
        }

        /// <summary>
        /// Builds the frame as the header bytes plus the Encrypt output. Example: type "09" with a
        /// body that encrypts to 12 bytes gives the header "09)12)" followed by those 12 bytes.
        /// </summary>
        public void Send(string type, string data)
        {
            if (!isConnected)
            {
                return;
            }

            if (string.IsNullOrEmpty(data))
            {
                // A null or empty body is sent as a header alone with length 0, and Encrypt is not
                // called.
                string packageInfo = string.Format("{0}){1})", type, 0);
                byte[] package = _coder.GetEncodingBytes(packageInfo);
                Send(package);
            }
            else
            {
                byte[] buff = Encrypt(data);
                // The length written is the byte count after Encrypt, not the character count of
                // data.
                string packageInfo = string.Format("{0}){1})", type, buff.Length);
                byte[] package = _coder.GetEncodingBytes(packageInfo);
                byte[] message = new byte[package.Length + buff.Length];
                package.CopyTo(message, 0);
                Array.Copy(buff, 0, message, package.Length, buff.Length);
                Send(message);
            }
        }

        /// <summary>
        /// Uses the same framing as Send(string, string), but the body is raw UTF-8 bytes with no
        /// Encrypt. The header still uses _coder's encoding.
        /// </summary>
        public void SendPlainData(string type, string data)
        {
            if (!isConnected)
            {
                return;
            }

            if (string.IsNullOrEmpty(data))
            {
                string packageInfo = string.Format("{0}){1})", type, 0);
                byte[] package = _coder.GetEncodingBytes(packageInfo);
                Send(package);
            }
            else
            {
                byte[] buff = Encoding.UTF8.GetBytes(data);
                string packageInfo = string.Format("{0}){1})", type, buff.Length);
                byte[] package = _coder.GetEncodingBytes(packageInfo);
                byte[] message = new byte[package.Length + buff.Length];
                package.CopyTo(message, 0);
                Array.Copy(buff, 0, message, package.Length, buff.Length);
                Send(message);
            }
        }

        /// <summary>
        /// The argument is ignored and the current _session is the one closed. The early return
        /// makes a repeated call raise DisConnectedServer only once.
        /// </summary>
        override public void OnSessionClosed(NetSession closeClient)
        {
            if (!isConnected)
            {
                return;
            }

            _session.Close();
            _session = null;
            isConnected = false;

            if (disConnectedServerEvent != null)
            {
                disConnectedServerEvent();
            }
        }

        override public string DecodeBytes(byte[] buff, int index, int size)
        {
            return _coder.GetEncodingString(buff, index, size);
        }

        /// <summary>
        /// Needs at least one RecvData subscriber, because calling the null delegate throws. With
        /// several subscribers, only the last handler's return value is returned.
        /// </summary>
        override public bool ValidatePacket(NetSession client)
        {
            return recvDataEvent(client);
        }
    }
}
