/*
 * Reads typed values from the stream of one packed config entry and can write parsed records to
 * XML. FileStream must be set first, which also records the stream length. Each Read method adds
 * the bytes actually read to LastRead, so bytesAvailable reports when the entry is used up. Parse
 * returns null here and is virtual, so a derived reader can turn the entry into an array of
 * records for SaveToXml.
 */
using System;
using System.Text;
using KingAssist.FrameWork;
using System.IO;
using System.Xml;
using System.Reflection;

namespace KingAssist.Config
{
    //ZIP文件中的文件基类
    class StreamEntryReader
    {
        private Stream FileStreamImpl;
        /// <summary>
        /// Count of bytes consumed so far; it advances by what Stream.Read returns, not by what was
        /// requested.
        /// </summary>
        private long LastRead = 0L;
        private long m_StreamLen = 0L;
        public StreamEntryReader()
        {

        }
        public string EntryName { get; set; }
        public Stream FileStream
        {
            get
            {
                return FileStreamImpl;
            }
            set
            {
                // The length is taken once, here. The stream must support Length, and later growth
                // is not seen.
                FileStreamImpl = value;
                m_StreamLen = FileStreamImpl.Length;
            }
        }
        public long StreamLength
        {
            get
            {
                return m_StreamLen;
            }
        }
        public bool bytesAvailable
        {
            get
            {
                return LastRead < m_StreamLen;
            }
        }
        public virtual Array Parse()
        {
            return null;
        }
        /// <summary>
        /// Reads 2 bytes into a 4-byte buffer whose other bytes stay zero; ByteConverter decides
        /// the byte order.
        /// </summary>
        public Int16 ReadInt16()
        {
            byte[] nBytes = new byte[4];
            LastRead += FileStreamImpl.Read(nBytes, 0, 2);
            return ByteConverter.ReadShortFromBytes(nBytes, 0);
        }
        public Int32 ReadInt32()
        {
            byte[] nBytes = new byte[4];
            LastRead += FileStreamImpl.Read(nBytes, 0, 4);
            return ByteConverter.ReadIntFromBytes(nBytes, 0);
        }
        public Byte ReadByte()
        {
            byte[] nBytes = new byte[4];
            LastRead += FileStreamImpl.Read(nBytes, 0, 1);
            return ByteConverter.ReadByteFromBytes(nBytes, 0);
        }
        /// <summary>
        /// nBytes is a byte count, not a character count, so multi-byte UTF-8 text yields fewer
        /// characters than nBytes.
        /// </summary>
        public String ReadString(Int16 nBytes)
        {
            byte[] sBytes = new byte[nBytes];
            int nRead = 0, n;
            while (nRead < nBytes && (n = FileStreamImpl.Read(sBytes, nRead, nBytes - nRead)) > 0)
                nRead += n;
            LastRead += nRead;
            String sVal = Encoding.UTF8.GetString(sBytes, 0, nBytes);
            return sVal;
        }
        /// <summary>
        /// Writes one Item element per record, with a child element per public field named after
        /// the field and holding its ToString text, then saves to strFile and replaces any existing
        /// file.
        /// </summary>
        public void SaveToXml(String strFile, Array arry)
        {
            XmlDocument xDoc = new XmlDocument();
            XmlNode root = xDoc.CreateElement("root");
            xDoc.AppendChild(root);
            foreach (Object obj in arry)
            {
                Type type = obj.GetType();
                FieldInfo[] fields = type.GetFields();
                XmlNode item = xDoc.CreateElement("Item");
                root.AppendChild(item);
                foreach (FieldInfo field in fields)
                {
                    XmlNode node = xDoc.CreateElement(field.Name);
                    node.InnerText = field.GetValue(obj).ToString();
                    item.AppendChild(node);
                }
            }
            xDoc.Save(strFile);
        }
    }
}
