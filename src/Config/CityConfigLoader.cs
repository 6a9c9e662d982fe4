/*
 * Decodes the packed city-opening table into OpenCityConfig records. The constructor resolves the
 * entry name, and Parse reads fixed-order records until the data runs out. A record mixes 32-bit
 * integers, strings that each start with a 16-bit length, and one-byte flags where any non-zero
 * byte means true.
 */
using System;
using System.Collections.Generic;
using System.Text;
using KingAssist.FrameWork;

namespace KingAssist.Config
{
    /// <summary>
    /// The order in which fields are declared does not matter here; only the order of reads in
    /// Parse defines the record layout.
    /// </summary>
    class OpenCityConfig
    {
        public int id;
        public int stage;
        public string cityName;
        public int openLevel;
        public string preCity;
        public string preCityShowName;
        public string prize1;
        public string prize2;
        public string prize3;
        public string prize4;

        public bool needFullStars;
        public string fullStarPrize1;
        public string fullStarPrize2;
        public string fullStarPrize3;
        public string fullStarPrize4;

        public int dropId;

        public string hero;

        public string showName;

        public string color;

        public int power;

        public bool isNewType;

        public string keyArmyShow;
    }

    class OpenCityConfigLoader : BinaryConfigReader
    {
        public OpenCityConfigLoader()
            : base()
        {
            StringBuilder name = new StringBuilder(64);
            NativeDecryptApi.DecryptToBuffer("iCnepofnoCytlbt.gi", name, name.Capacity);
            EntryName = name.ToString();
        }

        public override Array Parse()
        {
            List<OpenCityConfig> citys = new List<OpenCityConfig>();
            // Every field must be read in exactly this order, because dropping or swapping one
            // read shifts every later field and record.
            while (this.bytesAvailable)
            {
                OpenCityConfig city = new OpenCityConfig();
                city.id = ReadInt32();
                city.stage = ReadInt32();
                city.cityName = ReadString(ReadInt16());
                city.openLevel = ReadInt32();
                city.preCity = ReadString(ReadInt16());
                city.preCityShowName = ReadString(ReadInt16());
                city.prize1 = ReadString(ReadInt16());
                city.prize2 = ReadString(ReadInt16());
                city.prize3 = ReadString(ReadInt16());
                city.prize4 = ReadString(ReadInt16());
                // Stored as one byte: 0 is false, and 1 or any other value is true.
                city.needFullStars = ReadByte()!=0;
                city.fullStarPrize1 = ReadString(ReadInt16());
                city.fullStarPrize2 = ReadString(ReadInt16());
                city.fullStarPrize3 = ReadString(ReadInt16());
                city.fullStarPrize4 = ReadString(ReadInt16());
                city.dropId = ReadInt32();
                city.hero = ReadString(ReadInt16());
                city.showName = ReadString(ReadInt16());
                city.color = ReadString(ReadInt16());
                city.power = ReadInt32();
                city.isNewType = ReadByte() != 0;
                city.keyArmyShow = ReadString(ReadInt16());
                citys.Add(city);
            }
            // Records come out in file order; no sorting or lookup by id is done here.
            return citys.ToArray();
        }
    }
}
