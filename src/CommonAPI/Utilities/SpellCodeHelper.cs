/*
 * Spell codes (拼音首字母) of Chinese text, used as search keys: each Chinese character of the
 * GB2312 level-1 set becomes the upper-case initial of its pinyin ("洛阳" gives "LY"); letters and
 * digits are kept, other characters are dropped. The level-1 set is ordered by pinyin, so the
 * initial follows from the character's GB2312 code.
 */
using System.Text;

namespace CommonAPI.Utilities
{
    public static class SpellCodeHelper
    {
        // 各声母在GB2312一级汉字中的起始区位码
        private static readonly int[] s_AreaStart = {
            0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7,
            0xBFA6, 0xC0AC, 0xC2E8, 0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6,
            0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9, 0xD4D1, 0xD7FA };
        private const string s_Initials = "ABCDEFGHJKLMNOPQRSTWXYZ";

        /// <summary>
        /// mode is the caller's access mode; the conversion is the same for every mode.
        /// </summary>
        public static string ToSpellCode(string text, AccessMode mode)
        {
            StringBuilder sb = new StringBuilder();
            if (string.IsNullOrEmpty(text))
            {
                return sb.ToString();
            }
            Encoding gb2312 = Encoding.GetEncoding("gb2312");
            foreach (char c in text)
            {
                if (c < 0x80)
                {
                    if (char.IsLetterOrDigit(c))
                    {
                        sb.Append(char.ToUpperInvariant(c));
                    }
                    continue;
                }
                byte[] bytes = gb2312.GetBytes(c.ToString());
                if (bytes.Length != 2)
                {
                    continue;
                }
                int code = bytes[0] * 256 + bytes[1];
                for (int i = 0; i < s_Initials.Length; i++)
                {
                    if (code >= s_AreaStart[i] && code < s_AreaStart[i + 1])
                    {
                        sb.Append(s_Initials[i]);
                        break;
                    }
                }
            }
            return sb.ToString();
        }
    }
}
