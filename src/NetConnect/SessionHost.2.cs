/*
 * Base host that sessions call back into, plus the native cipher used for wire data, and
 * GameTcpClient, a client host that uses FramedSession and raises an event for incomplete packets.
 * The virtual members here are defaults: ProcessPacket accepts every packet, close and log do
 * nothing, and DecodeSegment decodes nothing. A derived host replaces them to read headers, handle
 * packets and react to closed sessions.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace NetConnect
{
    public class SessionHost
    {
        /// <summary>
        /// Native routine in DecryptApi.dll; OutputData must hold at least InputLen bytes. Both
        /// callers below use the same key string and an output as long as the input.
        /// </summary>
        [DllImport("DecryptApi.dll", CharSet = CharSet.Unicode)]
        public static extern void EncryptCOM(
            string data1,
            byte[] InputData,
            int InputLen,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)]
            byte[] OutputData);
        /// <summary>
        /// The cipher output is exactly as long as the UTF-8 input, so "abc" gives 3 bytes.
        /// </summary>
        public static byte[] Encrypt(string PlainText)
        {
            byte[] szInput = Encoding.UTF8.GetBytes(PlainText);
            byte[] _szOutput = new byte[szInput.Length];
            EncryptCOM("ENCRYPTION_KEY_PLACEHOLDER", szInput, szInput.Length, _szOutput);
            return _szOutput;
        }
        /// <summary>
        /// Copies count bytes starting at index, passes them through the same native call, and
        /// decodes the result as UTF-8.
        /// </summary>
        public static String DecryptBytes(byte[] buffer, int index, int count)
        {
            byte[] szBuff = new byte[count];
            Array.Copy(buffer, index, szBuff, 0, count);
            byte[] _szOutput = new byte[count];
            EncryptCOM("ENCRYPTION_KEY_PLACEHOLDER", szBuff, szBuff.Length, _szOutput);
            string ret = Encoding.UTF8.GetString(_szOutput);
            return ret;
        }
        public virtual void OnSessionClosed(NetSession session)
        {

        }
        /// <summary>
        /// Returning false makes the session drop its buffer and close.
        /// </summary>
        public virtual bool ProcessPacket(NetSession session)
        {
            return true;
        }
        public virtual String DecodeSegment(byte[] buff, int index, int size)
        {
            return String.Empty;
        }
        public virtual void OnWriteLog(String log)
        {

        }
        /// <summary>
        /// GameTcpClient overrides this so that its connections use FramedSession.
        /// </summary>
        protected virtual NetSession CreateSession(System.Net.Sockets.Socket client)
        {
            NetSession s = new NetSession(this, client);
            return s;
        }

    }
    public class GameTcpClient : TcpCli
    {
        public delegate void SessionHandler(NetSession s);
        private SessionHandler partialPacketHandler;
        public event SessionHandler PartialPacketReceived
        {
            add { partialPacketHandler += value; }
            remove { partialPacketHandler -= value; }
        }
        protected override NetSession CreateSession(System.Net.Sockets.Socket client)
        {
            FramedSession s = new FramedSession(this, client);
            return s;
        }
        /// <summary>
        /// Runs on FramedSession's receive callback thread, so handlers get the client's _session
        /// there and should return quickly.
        /// </summary>
        public void RaisePartialPacketReceived()
        {
            if (partialPacketHandler != null)
                partialPacketHandler(this._session);
        }
    }
}
