/*
 * Lists building type codes as string constants and maps a code to a display name through a switch
 * over those constants. Codes that have no name and codes that are unknown both yield an empty
 * string.
 */
using KingAssist.Config;

namespace KingAssist.Game
{
    class BuildingNames
    {
        public const string BMY = "BMY";

    public const string GJF = "GJF";

    public const string JC = "JC";

    public const string JTK = "JTK";

    public const string LC = "LC";

    public const string LTC = "LTC";

    public const string MC = "MC";

    public const string MH = "MH";

    public const string MY = "MY";

    public const string NT = "NT";

    public const string OFFICE = "OFFICE";

    public const string SNC = "SNC";

    public const string SP = "SP";

    public const string TQT = "TQT";

    public const string TT = "TT";

    public const string YK = "YK";

    public const string ZXL = "ZXL";

        /// <summary>
        /// Because the cases are the constants above, a new building type needs both a constant and
        /// a case, or it returns "". Example: YK returns 银库, and MY returns "". A null type matches
        /// no case and also returns "".
        /// </summary>
        public static string getBuildNameByType( string type )
        {
            string name = "";

            switch( type )
            {
                case SP:
                    name = "商铺";
                    break;
                case MC:
                    name = "牧场";
                    break;
                case GJF:
                    name = "工匠坊";
                    break;
                case JC:
                    name = "校场";
                    break;
                case LC:
                    name = "粮仓";
                    break;
                case NT:
                    name = "农田";
                    break;
                case MH:
                    name = "民户";
                    break;
                case YK:
                    name = "银库";
                    break;
                case OFFICE:
                    name = "官邸";
                    break;
                case MY:
                    name = "";
                    break;
                case TQT:
                    name = "";
                    break;
                case SNC:
                    name = "";
                    break;
                case TT:
                    name = "";
                    break;
                case BMY:
                    name = "";
                    break;
                case ZXL:
                    name = "";
                    break;
                case JTK:
                    name = "精铁库";
                    break;
                case LTC:
                    name = "炼铁厂";
                    break;
            }
            
            return name;
        }
    }
}
