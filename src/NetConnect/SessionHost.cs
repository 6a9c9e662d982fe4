/*
 * Defines SessionHost, the base that sessions call back into. Its default hooks close nothing,
 * accept every packet and decode header bytes to an empty string. It also provides Encrypt and
 * Decrypt helpers over the native EncryptCOM export of DecryptApi.dll.
 */
using System;
using System.Runtime.InteropServices;
using System.Net.Sockets;


namespace NetConnect
{
    public class SessionHost
    {
        public SessionHost()
        {
        }

        [DllImport("DecryptApi.dll", CharSet = CharSet.Unicode)]
        public static extern void EncryptCOM(string data1, byte[] InputData, int InputLen,
                                                    [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] byte[] OutputData);

        /// <summary>
        /// UTF-8 encodes the text and transforms it with a fixed key into an output of the same
        /// length.
        /// </summary>
        public static byte[] Encrypt(string PlainText)
        {
            byte[] src = System.Text.Encoding.UTF8.GetBytes(PlainText);

            byte[] dest = new byte [src.Length];

            EncryptCOM("YOUR_ENCRYPTION_KEY", src, src.Length, dest);
            return dest;
        }

        public virtual void OnSessionClosed(NetSession session)
        {

        }

        public virtual bool ValidatePacket(NetSession session)
        {
            return true;
        }

        public virtual string DecodeBytes(byte[] buff,int index,int size) 
        {
            // With this default no header type parses, so a NetSession drops its buffered data
            // once five bytes arrive; subclasses supply the real decoding.
            return string.Empty;
        }

        public virtual void OnWriteLog(string log)
        {

        }

        protected virtual NetSession CreateSession(Socket client)
        {
            return new NetSession(this, client);
        }

        /// <summary>
        /// Transforms count bytes starting at index with the same call and key as Encrypt, then
        /// decodes the result as UTF-8.
        /// </summary>
        public static string Decrypt(byte[] buffer, int index, int count)
        {
            byte[] srcBuff = new byte[count];
            Array.Copy(buffer, index, srcBuff,0,count);

            byte[] destBuff = new byte[count];

            EncryptCOM("YOUR_ENCRYPTION_KEY", srcBuff, srcBuff.Length, destBuff);
            return System.Text.Encoding.UTF8.GetString(destBuff);
        }
    }
}
