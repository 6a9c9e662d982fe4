/*
 * Holds flag colour pairs. Each pair is a lighter and a darker shade of one hue, built with
 * ColorEnum.RGB. ColorMap lays them out as an indexed list, which is built on its first read and
 * then reused.
 */
using System.Collections.Generic;

namespace KingAssist.Game
{
    class FlagColorEnum
    {
        public static System.Drawing.Color[] RED = new System.Drawing.Color[] { ColorEnum.RGB(0xFF514A), ColorEnum.RGB(0xA40905) }; 
        public static System.Drawing.Color[] ORANGE = new System.Drawing.Color[] { ColorEnum.RGB(0xFF7509), ColorEnum.RGB(0xAD4100) }; 
        public static System.Drawing.Color[] YELLOW = new System.Drawing.Color[] { ColorEnum.RGB(0xFCD43E), ColorEnum.RGB(0xD8710A) };
        public static System.Drawing.Color[] GREEN = new System.Drawing.Color[] { ColorEnum.RGB(0x24DE28), ColorEnum.RGB(0x007409) }; 
        public static System.Drawing.Color[] AQUA = new System.Drawing.Color[] { ColorEnum.RGB(0x9AC900), ColorEnum.RGB(0x486400) };
        public static System.Drawing.Color[] VIOLET = new System.Drawing.Color[] { ColorEnum.RGB(0x6483FF), ColorEnum.RGB(0x183ABF) };
        public static System.Drawing.Color[] AZURE = new System.Drawing.Color[] { ColorEnum.RGB(0x4FB6FF), ColorEnum.RGB(0x0059A1) }; 
        public static System.Drawing.Color[] BLUE = new System.Drawing.Color[] { ColorEnum.RGB(0x23ECFF), ColorEnum.RGB(0x0091B4) }; 
        public static System.Drawing.Color[] PURPLE = new System.Drawing.Color[] { ColorEnum.RGB(0x8C6DFF), ColorEnum.RGB(0x3C18A8) }; 
        public static System.Drawing.Color[] FUCHSIA = new System.Drawing.Color[] { ColorEnum.RGB(0xFF51FF), ColorEnum.RGB(0x9A007F) };
        public static System.Drawing.Color[] BROWN = new System.Drawing.Color[] { ColorEnum.RGB(0xA66C4F), ColorEnum.RGB(0x4A200C) }; 
        public static System.Drawing.Color[] GRAY = new System.Drawing.Color[] { ColorEnum.RGB(0x646069), ColorEnum.RGB(0x1F2018) }; 

        /// <summary>
        /// Stays null until ColorMap is first read; later reads return the same list instance.
        /// </summary>
        private static List<System.Drawing.Color[]> _colorMap = null;

        public static List<System.Drawing.Color[]> ColorMap
        {
            get
            {
                // The order of entries fixes each colour's index: twelve entries, with RED at both
                // 0 and 11, and BLUE not included. The list holds the same array objects as the
                // static fields, so changing an element of RED changes both.
                if (_colorMap == null)
                {
                    _colorMap = new List<System.Drawing.Color[]>();
                    _colorMap.Add(RED);
                    _colorMap.Add(ORANGE);
                    _colorMap.Add(YELLOW);
                    _colorMap.Add(GREEN);
                    _colorMap.Add(AQUA);
                    _colorMap.Add(VIOLET);
                    _colorMap.Add(AZURE);
                    _colorMap.Add(PURPLE);
                    _colorMap.Add(FUCHSIA);
                    _colorMap.Add(BROWN);
                    _colorMap.Add(GRAY);
                    _colorMap.Add(RED);
                }

                return _colorMap;
            }


        }

    }
}
