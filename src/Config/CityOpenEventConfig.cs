/*
 * Loads the city-open-event config table into CityOpenEvent records. Each string is read as an
 * Int16 length followed by its content, and the record ends with a 32-bit event id. Two string
 * columns exist only when the global BinaryConfigReader.s_Version is newer than 107479, so
 * s_Version must be set before Parse runs.
 */
using System;
using System.Collections.Generic;
using CommonAPI;
using System.Text;
using KingAssist.FrameWork;
using KingAssist.Game;

namespace KingAssist.Config
{
    class CityOpenEvent
    {
        public string cityid;
        public string prize1;
        public string prize2;
        public string prize3;
        public string prize4;
        public string type;
        public string iconUrl;
        public int eventID;
    }
    class CityOpenEventLoader : BinaryConfigReader
    {
        public CityOpenEventLoader()
        {
            StringBuilder sb = new StringBuilder(64);
            NativeDecryptApi.DecryptToBuffer("poyticnevenelbt.t", sb, sb.Capacity);
            EntryName = sb.ToString();
        }
        override public Array Parse()
        {
            List<CityOpenEvent> list = new List<CityOpenEvent>();

            while (bytesAvailable)
            {
                CityOpenEvent item = new CityOpenEvent();

                // Every string column is read as a length given by ReadInt16, then ReadString of
                // that length.
                item.cityid = ReadString(ReadInt16());
                item.prize1 = ReadString(ReadInt16());
                item.prize2 = ReadString(ReadInt16());
                item.prize3 = ReadString(ReadInt16());
                item.prize4 = ReadString(ReadInt16());
                // In tables at version 107479 or older these two columns are absent, and type and
                // iconUrl stay null. Reading them anyway would shift eventID and every later
                // record.
                if (BinaryConfigReader.s_Version > 107479)
                {
                    item.type = ReadString(ReadInt16());
                    item.iconUrl = ReadString(ReadInt16());
                }
                item.eventID = ReadInt32();

                list.Add(item);
            }

            return list.ToArray();
        }
    }
}
