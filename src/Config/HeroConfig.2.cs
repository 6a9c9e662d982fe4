/*
 * Configuration record for one hero: identity, quality, attribution1 to attribution4 paired with
 * string values value1 to value4, and upgrade numbers. It has no behavior.
 */
namespace KingAssist.Config
{
	internal class HeroConfig
	{
		public int id;

		public string name;

		public string nameShow;

		public int heroLevel;

		public string quality;

		public int pos;

		public string attribution1;

		public string value1;

		public string attribution2;

		public string value2;

		public string attribution3;

		public string value3;

		public string attribution4;

		public string value4;

		public int starLimit;

		public string madeUp;

		public int madeUpNum;

		public int costSilver;
	}
}
