/*
 * Holds one hero id with its x and y position.
 */
using ICSharpCode.SharpZipLib.Zip;
namespace KingAssist.Config
{
	class EliteLv2PosConfig
	{
		public string heroId;
		public int x;
		public int y;
	}
}
