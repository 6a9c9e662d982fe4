/*
 * Turns frame text into bytes and back with one fixed encoding, chosen when the coder is made.
 * TcpCli encodes every frame header with it and decodes received bytes through it.
 */
using System;
using System.Text;

namespace NetConnect
{
    public class Coder
    {
        public enum EncodingMothord
        {
            Default = 0,
            Unicode,
            UTF8,
            ASCII,
        }

        private Encoding m_Encoding;

        public Coder(EncodingMothord type)
        {
            switch (type)
            {
                case EncodingMothord.Unicode: m_Encoding = Encoding.Unicode; break;
                case EncodingMothord.ASCII: m_Encoding = Encoding.ASCII; break;
                case EncodingMothord.UTF8: m_Encoding = Encoding.UTF8; break;
                default: m_Encoding = Encoding.Default; break;
            }
        }

        public byte[] GetEncodingBytes(string datagram)
        {
            return m_Encoding.GetBytes(datagram);
        }

        public string GetEncodingString(byte[] dataBytes, int index, int size)
        {
            return m_Encoding.GetString(dataBytes, index, size);
        }
    }
}
