/*
 * Declares configuration records for map points and cities, and a reader that builds the city
 * records from a stream. Each record is read in a fixed field order, and the reads must match that
 * layout exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace KingAssist.Config
{
    using System.Collections.Generic;
    using FrameWork;
    /// <summary>
    /// 地图坐标点配置
    /// </summary>
    class CityPosConfig
    {
        public int id;

        public string name;

        public string res;

        public int x;

        public int y;
    }


    /// <summary>
    /// 城池配置
    /// </summary>
    class CityConfig
    {

        public int id;

        public string name;

        /// <summary>
        /// 真实名称
        /// </summary>
        public string realName;

        /// <summary>
        /// 1.繁华 2.良田 3.险要
        /// </summary>
        public int size;

        /// <summary>
        /// 繁华 良田 险要
        /// </summary>
        public string sizeName;

        /// <summary>
        /// park_1 park_2 park_3
        /// </summary>
        public string sizeRes;

        /// <summary>
        /// 背景音乐
        /// </summary>
        public string bgm;

        /// <summary>
        /// 介绍
        /// </summary>
        public string introduction;

        /// <summary>
        /// enemycity..........
        /// ourcity
        /// </summary>
        public string state;

        /// <summary>
        /// 太守
        /// </summary>
        public string taishouNpc;

        /// <summary>
        /// 都尉
        /// </summary>
        public string duweiNpc;

        /// <summary>
        /// 黑市
        /// </summary>
        public string heishiNpc;

        /// <summary>
        /// 兵站
        /// </summary>
        public string bingzhanNpc;

        /// <summary>
        /// 城门
        /// </summary>
        public string chengmenNpc;

        /// <summary>
        /// 皇宫
        /// </summary>
        public string huanggongNpc;

        /// <summary>
        /// 市集
        /// </summary>
        public string shijiNpc;

        /// <summary>
        /// 珍宝阁
        /// </summary>
        public string zhenbaogeNpc;

        /// <summary>
        /// 酒馆
        /// </summary>
        public string jiuguanNpc;

        /// <summary>
        /// 军械铺
        /// </summary>
        public string junxiepuNpc;

        /// <summary>
        /// 杂货铺
        /// </summary>
        public string zahuopuNpc;

        /// <summary>
        /// 商贾客栈
        /// </summary>
        public string hotelNpc;

        /// <summary>
        /// 群英阁
        /// </summary>
        public string qunyinggeNpc;

        /// <summary>
        /// 城市地图
        /// </summary>
        public string cityMap;

        /// <summary>
        /// 1.盐 2.铁 3.竹 4.丝 5.马 6.茶 7.水
        /// </summary>
        public string product1;

        /// <summary>
        /// 1.盐 2.铁 3.竹 4.丝 5.马 6.茶 7.水
        /// </summary>
        public string product2;

        /// <summary>
        /// 1.盐 2.铁 3.竹 4.丝 5.马 6.茶 7.水
        /// </summary>
        public string product3;
    }

    /// <summary>
    /// 城池配置读取
    /// </summary>
    class CityConfigLoader : BinaryConfigReader
    {
        public CityConfigLoader()
        {
            // The 64-character capacity is also passed as the output limit in the next call.
            StringBuilder sb = new StringBuilder(Convert.ToInt32(64));
            // EntryName is filled by NativeDecryptApi from a fixed input string.
            NativeDecryptApi.DecryptToBuffer("yticlbt.", sb, sb.Capacity);
            EntryName = sb.ToString();
        }

        public override Array Parse()
        {
            List<CityConfig> itemList = new List<CityConfig>();
            // Reads records back to back until no bytes remain. An empty stream yields an empty
            // array.
            while (bytesAvailable)
            {
                CityConfig iteminfo = new CityConfig();

                iteminfo.id = ReadInt32();
                // Every string field is read after an Int16 length prefix.
                iteminfo.name = ReadString(ReadInt16());
                iteminfo.realName = ReadString(ReadInt16());
                // size is the only single-byte field. The id is an Int32, and every other field is
                // a string.
                iteminfo.size = ReadByte();
                iteminfo.sizeName = ReadString(ReadInt16());
                iteminfo.sizeRes = ReadString(ReadInt16());
                iteminfo.bgm = ReadString(ReadInt16());
                iteminfo.introduction = ReadString(ReadInt16());
                iteminfo.state = ReadString(ReadInt16());
                iteminfo.taishouNpc = ReadString(ReadInt16());
                iteminfo.duweiNpc = ReadString(ReadInt16());
                iteminfo.heishiNpc = ReadString(ReadInt16());
                iteminfo.bingzhanNpc = ReadString(ReadInt16());
                iteminfo.chengmenNpc = ReadString(ReadInt16());
                iteminfo.huanggongNpc = ReadString(ReadInt16());
                iteminfo.shijiNpc = ReadString(ReadInt16());
                iteminfo.zhenbaogeNpc = ReadString(ReadInt16());
                iteminfo.jiuguanNpc = ReadString(ReadInt16());
                iteminfo.junxiepuNpc = ReadString(ReadInt16());
                iteminfo.zahuopuNpc = ReadString(ReadInt16());
                iteminfo.hotelNpc = ReadString(ReadInt16());
                iteminfo.qunyinggeNpc = ReadString(ReadInt16());

                iteminfo.cityMap = ReadString(ReadInt16());
                iteminfo.product1 = ReadString(ReadInt16());
                iteminfo.product2 = ReadString(ReadInt16());
                iteminfo.product3 = ReadString(ReadInt16());                

                itemList.Add(iteminfo);
            }
            // Returns the records as an array, in stream order.
            return itemList.ToArray();
        }

    }
}
