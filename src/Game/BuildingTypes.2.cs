/*
 * Holds the building type codes as string constants and maps a code to its display name.
 * getBuildNameByType returns an empty string both for codes that have no name assigned (MY, TQT,
 * SNC, TT, BMY, ZXL) and for unknown codes. An empty result therefore cannot tell those cases
 * apart.
 */
namespace KingAssist.Game
{
	internal class BuildingTypes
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
		/// The switch uses the constants as case labels; a null type matches no case and also
		/// yields an empty string.
		/// </summary>
		public static string getBuildNameByType(string type)
		{
			string result = "";
			switch (type)
			{
			case SP:
				result = "商铺";
				break;
			case MC:
				result = "牧场";
				break;
			case GJF:
				result = "工匠坊";
				break;
			case JC:
				result = "校场";
				break;
			case LC:
				result = "粮仓";
				break;
			case NT:
				result = "农田";
				break;
			case MH:
				result = "民户";
				break;
			case YK:
				result = "银库";
				break;
			case OFFICE:
				result = "官邸";
				break;
			case MY:
				result = "";
				break;
			case TQT:
				result = "";
				break;
			case SNC:
				result = "";
				break;
			case TT:
				result = "";
				break;
			case BMY:
				result = "";
				break;
			case ZXL:
				result = "";
				break;
			case JTK:
				result = "精铁库";
				break;
			case LTC:
				result = "炼铁厂";
				break;
			}
			return result;
		}
	}
}
