/*
 * Reads fields in sequence from a binary configuration stream and can dump parsed rows to XML.
 * Subclasses set EntryName, the caller assigns FileStream, and Parse then calls the Read methods
 * until bytesAvailable turns false. The offset counts the bytes actually read, so the reads must
 * follow the file's layout exactly.
 */
using System;
using System.Text;
using System.Reflection;
using System.Xml;
using System.IO;

using ICSharpCode.SharpZipLib.Zip;

namespace KingAssist.Config
{
	class BinaryConfigReader
	{
		public static int s_Version = 0;

        private Stream m_FileStream;

		private long m_offset;

		private long m_StreamLength;

		public BinaryConfigReader()
		{
			m_offset = 0;
			m_StreamLength = 0;
		}

		public string EntryName
		{
			get;
			set;
		}

		public Stream FileStream
		{
			get
			{
				return m_FileStream;
			}
			set
			{
				m_FileStream = value;
				// The length is captured once here, so the stream must support Length, and any
				// later growth is not seen.
				m_StreamLength = m_FileStream.Length;
			}
		}

		public long StreamLength
		{
			get
			{
				return m_StreamLength;
			}
		}

		public bool bytesAvailable
		{
			get
			{
				return m_offset < m_StreamLength;
			}
		}

		public virtual Array Parse()
		{
			return null;
		}

		public short ReadInt16()
		{
			// Only two of the four bytes are filled; the rest stay zero.
			byte[] buff = new byte[4];
            m_offset += m_FileStream.Read(buff, 0, 2);

            return NativeDecryptApi.ReadShortFromBytes(buff, 0);
		}
		public int ReadInt32()
		{
            byte[] buff = new byte[4];
            m_offset += m_FileStream.Read(buff, 0, 4);

            return NativeDecryptApi.ReadIntFromBytes(buff, 0);
		}

        public byte ReadByte()
		{
            byte[] buff = new byte[4];
            m_offset += m_FileStream.Read(buff, 0, 1);

            return NativeDecryptApi.ReadByteFromBytes(buff, 0);
		}

		public string ReadString (short nBytes)
		{
            byte[] buff = new byte[nBytes];
            m_offset += m_FileStream.Read(buff, 0, nBytes);

            // nBytes comes from the caller, usually a 16-bit length read just before.
            return Encoding.UTF8.GetString(buff, 0, nBytes);
		}

        public void SaveToXml(string strFile, Array arry)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode root = doc.CreateElement("root");
            doc.AppendChild(root);
            
            foreach (object obj in arry)
            {
                Type type = obj.GetType();
                // Only public fields are written, one child element per field, named after that
                // field.
                FieldInfo [] infos = type.GetFields();
                
                XmlNode node = doc.CreateElement("Item");
                root.AppendChild(node);

                foreach (FieldInfo info in infos)
                {
                    XmlNode node2 = doc.CreateElement(info.Name);
                    // Each field value must be non-null, since it is turned to text with ToString.
                    node2.InnerText = info.GetValue(obj).ToString();
                    node.AppendChild(node2);
                }
            }

            doc.Save(strFile);
        }
	}
}
