/*
 * Battle side codes. GetSideType turns LEFT into the attack label and RIGHT into the defence
 * label.
 */
namespace KingAssist.Game
{
    public class SideEnum
    {
        public const string LEFT = "LEFT"; //出城
        public const string RIGHT = "RIGHT";//防守

        public static string GetSideType(string side)
        {
            // A null or unrecognised side keeps the empty string.
            string sideType = string.Empty;
            if (side == SideEnum.LEFT)
                sideType = "进攻";
            else if (SideEnum.RIGHT == side)
                sideType = "防守";
            return sideType;
        }
    }
}
