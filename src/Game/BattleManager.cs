/*
 * Defines more JsonModel message classes, each holding one message's fields: rewards, world
 * messages, replays, country views, upgrades, troop and trade results, test commands, shop and
 * server info. Like the other message classes, those with an Array field register its element type
 * in m_ArrayDict from the constructor, keyed by the field name.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
	internal class ZhanjiRewardResponseVo : JsonModel
	{
		public int step;
	}

	internal class WorldMessageVo : JsonModel
	{
		public string flag;
	}

	internal class WatchMyHitoryWarResponseVo : JsonModel
	{
		public ReplayVo replay;
	}

	internal class ViewCountryResponseVo : JsonModel
	{
		public ViewCountryResponseVo()
		{
			this.m_ArrayDict.Add("viewList", typeof(ViewCountryVo));
		}

		/// <summary>
		/// Static, so one value is shared by every instance rather than read per message.
		/// </summary>
		public static object keyTypeMap;

		public System.Array viewList;
	}

	internal class UpgradePlayerTechRequestVo : JsonModel
	{
		public string type;
	}

	internal class UpgradeHeroStarResponseVo : JsonModel
	{
		public HeroInfo hero;
	}

	internal class UpgradeArmsTechnologyRequestVo : JsonModel
	{
		public string army;
	}

	internal class TroopsFightInfoVo : JsonModel
	{
		public int dmg;

		public int id;

		public int pos;
	}

	internal class TradeResourceResponseVo : JsonModel
	{
		public int crit;

		public int got;

		public string resource;
	}

	internal class TestCmdRequestVo : JsonModel
	{
		public TestCmdRequestVo()
		{
			// Element type string, so args is an array of plain text arguments paired with cmd.
			this.m_ArrayDict.Add("args", typeof(string));
		}

		public System.Array args;

		public string cmd;
	}

	internal class TeamIndexRequestVo : JsonModel
	{
		public int teamId;
	}

	internal class SimpleDisplayHeroVo : JsonModel
	{
		public string clr;

		public int hpp;

		public int lv;

		public int morp;

		public string nm;

		public int phs;

		public int star;
	}

	internal class ShopRequestVo : JsonModel
	{
		public string type;
	}

	internal class ServerInfoResponseVo : JsonModel
	{
		public ServerInfoResponseVo()
		{
			// Elements are int, giving the ports offered alongside the single tcpHost.
			this.m_ArrayDict.Add("tcpPorts", typeof(int));
		}

		public string tcpHost;

		public Array tcpPorts;
	}

	internal class SCVipExpChangeVo : JsonModel
	{
		public int ok;
	}

	internal class SCNpcDeclareVo : JsonModel
	{
		public DisplayNpcWarVo war;
	}
}
