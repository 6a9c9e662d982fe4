/*
 * Maps hero colour codes to quality ranks 1–6 and to display colours. GetColorByType chains
 * GetColorIdx and then GetColorByQuality, so an unknown code becomes rank 0 and then White.
 */
namespace KingAssist.Game
{
    class ColorEnum
    {
        public const string WHI = "WHI";//白色(系统默认)
        public const string GRE = "GRE";//绿色
        public const string BLU = "BLU";//蓝色
        public const string PUR = "PUR";//紫色
        public const string GOL = "GOL";//黄色
        public const string RED = "RED";//红色

        /// <summary>
        /// Unpacks a 0xRRGGBB integer into an opaque colour and ignores any bits above 24. For
        /// example, 0xFABD2F gives R=250, G=189, B=47.
        /// </summary>
        public static System.Drawing.Color RGB(int color)
        {
            int B = color & 0x0000ff;
            int G = (color & 0x00ff00) >> 8;
            int R = (color & 0xff0000) >> 16;

            return System.Drawing.Color.FromArgb(R, G, B);

        }

        public static System.Drawing.Color GetColorByQuality(int quality)
        {
            // Any quality outside 1 to 6, including 0, keeps the White default.
            System.Drawing.Color color = System.Drawing.Color.White;
            if (quality == 1)
            {
                color = ColorEnum.RGB(0xF2D1D7);
            }
            else if (quality == 2)
            {
                color = ColorEnum.RGB(0x27F014);
            }
            else if (quality == 3)
            {
                color = ColorEnum.RGB(0x0832FF);
            }
            else if (quality == 4)
            {
                color = ColorEnum.RGB(0x2B1C69);
            }
            else if (quality == 5)
            {
                color = ColorEnum.RGB(0xFABD2F);
            }
            else if (quality == 6)
            {
                color = ColorEnum.RGB(0xFF0000);
            }
            return color;
        }

        public static System.Drawing.Color GetColorByType(string clrType)
        {
            int quality = ColorEnum.GetColorIdx(clrType);
            return ColorEnum.GetColorByQuality(quality);
        }

        public static int GetColorIdx(string color)
        {
            // The comparison is exact and case-sensitive, so null, an empty string or "wht" all
            // give 0.
            int clrIdx = 0;
            if (color == ColorEnum.WHI)
            {
                clrIdx = 1;
            }
            else if (color == ColorEnum.GRE)
            {
                clrIdx = 2;
            }
            else if (color == ColorEnum.BLU)
            {
                clrIdx = 3;
            }
            else if (color == ColorEnum.PUR)
            {
                clrIdx = 4;
            }
            else if (color == ColorEnum.GOL)
            {
                clrIdx = 5;
            }
            else if (color == ColorEnum.RED)
            {
                clrIdx = 6;
            }

            return clrIdx;
        }
    }
}
