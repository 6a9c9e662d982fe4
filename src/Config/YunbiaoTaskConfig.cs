/*
 * Holds one row of the Yunbiao task table; YunbiaoTaskConfigLoader fills these fields in
 * declaration order from the binary file.
 */
namespace KingAssist.Config
{
	class YunbiaoTaskConfig
	{
		public int id;
		public string quality;
		public string name;
		public string showName;
		public int time;
		public string pathStart;
		public string showPathStart;
		public string pathEnd;
		public string showPathEnd;
		public string prize1;
		public string prize2;
		public string prize3;
		public string prize4;
		public int minLv;
		public int maxLv;
	}
}
