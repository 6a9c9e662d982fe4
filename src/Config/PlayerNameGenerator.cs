/*
 * Builds a random nickname from a prefix, a first part and a last part, each picked by weight from
 * its own config list. The constructor sums each list's rate once, while GenerateName fetches the
 * lists again and uses those cached totals, so the lists must not change after construction.
 */
using System;
namespace KingAssist.Config
{
	class PlayerNameGenerator
	{
		private static Random myRandom = new Random();

		private ConfigManager m_confManager;

		private int prefixRate;
		private int firstRate;
		private int lastRate;

		public PlayerNameGenerator(ConfigManager _confManager)
		{
			m_confManager = _confManager;
			countTotalRate();
		}

		//统计各部分随机概率总数

		private void countTotalRate ()
		{
            Array prefixs = m_confManager.GetConfigList("PlayerRandomNamePrefix");//昵称前缀
            Array firsts = m_confManager.GetConfigList("PlayerRandomNameFirst");//昵称显示前缀
            Array lasts = m_confManager.GetConfigList("PlayerRandomNameLast");//昵称显示后缀

			// With any list missing the totals stay zero, and GenerateName returns an empty string
			// when its own fetch finds a list missing.
			if (prefixs == null || firsts == null || lasts == null)
				return;

			prefixRate = 0;
			foreach (object obj in prefixs)
			{
                PlayerRandomNamePrefix aux = obj as PlayerRandomNamePrefix;
				prefixRate += aux.rate;
			}
			firstRate = 0;
			foreach (object obj in firsts)
			{
                PlayerRandomNameFirst aux = obj as PlayerRandomNameFirst;
				firstRate += aux.rate;
			}
			lastRate = 0;
			foreach (object obj in lasts)
			{
                PlayerRandomNameLast aux = obj as PlayerRandomNameLast;
				lastRate += aux.rate;
			}
		}

		//生成一个随机名字

		public string GenerateName ()
		{
            Array prefixs = m_confManager.GetConfigList("PlayerRandomNamePrefix");//昵称前缀
            Array firsts = m_confManager.GetConfigList("PlayerRandomNameFirst");//昵称显示前缀
            Array lasts = m_confManager.GetConfigList("PlayerRandomNameLast");//昵称显示后缀

			if (prefixs == null || firsts == null || lasts == null)
				return "";

			string prefix = "";
			string first = "";
			string last = "";
			// Walks from the last entry down, subtracting each rate from the running bound until
			// rand reaches it. With rates 5, 3, 2 (total 10), a rand of 8 or 9 picks the third
			// entry, 5 to 7 the second and 0 to 4 the first, so each entry is chosen in proportion
			// to its rate.
			int rand = myRandom.Next(prefixRate);
			int tempI = prefixRate;
			for (int i = prefixs.Length - 1; i >= 0; i--)
			{
				PlayerRandomNamePrefix temp = prefixs.GetValue(i) as PlayerRandomNamePrefix;

				tempI -= temp.rate;
				if (rand >= tempI)
				{
					prefix = temp.name;
					break;
				}
			}

			rand = myRandom.Next(firstRate);
			tempI = firstRate;
			for (int i = firsts.Length - 1; i >= 0; i--)
			{
				PlayerRandomNameFirst temp = firsts.GetValue(i) as PlayerRandomNameFirst;

				tempI -= temp.rate;
				if (rand >= tempI)
				{
					first = temp.name;
					break;
				}
			}

			rand = myRandom.Next(lastRate);
			tempI = lastRate;
			for (int i = lasts.Length - 1; i >= 0; i--)
			{
				PlayerRandomNameLast temp = lasts.GetValue(i) as PlayerRandomNameLast;

				tempI -= temp.rate;
				if (rand >= tempI)
				{
					last = temp.name;
					break;
				}
			}

			// The parts are joined with no separator.
			return prefix + first + last;
		}
	}
}
