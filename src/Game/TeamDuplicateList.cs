/*
 * Wraps team-dungeon server actions and declares small value objects for their data. Some methods
 * only send, and a handler registered in RegisterHTTPParse parses the reply into
 * GameContext.Player.m_DuplicateTeamInfo. The other methods parse the string that Send returns, or reduce
 * it to an okay check.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
	#region 争霸赛组队副本身份信息
	/// <summary>
	/// 争霸赛组队副本身份信息
	/// </summary>
	class TravelStationsResponseVo : JsonModel
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		public TravelStationsResponseVo()
		{
			// Registers StationInfoVo under the key "stations", matching the stations array field.
			m_ArrayDict.Add("stations", typeof(StationInfoVo));
		}

		/// <summary>
		/// 当前身份编号
		/// </summary>
		public int curStation;

		/// <summary>
		/// 剩余身份数量
		/// </summary>
		public int leftTimes;

		/// <summary>
		/// 身份列表
		/// </summary>
		public Array stations;
	}
	#endregion

	/// <summary>
	/// 武将信息
	/// </summary>
	class HeroLimitInfo : JsonModel
	{
		public HeroVo hero;
	}

	/// <summary>
	/// 城池编号信息
	/// </summary>
	class CityLimitInfo : JsonModel
	{
		public int cityId;
	}

    #region 组队副本管理器
    /// <summary>
	/// 组队副本管理器
	/// </summary>
	class TeamDuplicateMessage : HTTPMessage
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="user"></param>
		public TeamDuplicateMessage(GameClient user) : base(user)
		{
		}

		/// <summary>
		/// 注册服务器消息
		/// </summary>
		public override void RegisterHTTPParse()
		{
			// Only these six actions get handlers. teamList, heroInBattle, battlePrepared,
			// battleStart and invite read the result of Send instead.
			GameContext.RegisterHandler("TeamDuplicate.teamDuplicateFreeTimes", OnteamDuplicateFreeTimes);
			GameContext.RegisterHandler("TeamDuplicate.duplicateList", OnduplicateList);
			GameContext.RegisterHandler("TeamDuplicate.refreshDuplicate", OnrefreshDuplicate);
			GameContext.RegisterHandler("TeamDuplicate.createTeamDuplicate", OncreateTeamDuplicate);
			GameContext.RegisterHandler("TeamDuplicate.joinTeam", OnjoinTeam);
			GameContext.RegisterHandler("TeamDuplicate.exitTeam", OnexitTeam);
		}

		/// <summary>
		/// 返回组队副本已完成次数
		/// </summary>
		/// <returns></returns>
		public int teamDuplicateFreeTimes()
		{
			RequestMessage request = new RequestMessage();

			request.Action = "TeamDuplicate.teamDuplicateFreeTimes";

			Send(request);

			// Returns whatever nDoneTimes holds after Send. OnteamDuplicateFreeTimes is what sets
			// it.
			return GameContext.Player.m_DuplicateTeamInfo.nDoneTimes;
		}

		/// <summary>
		/// 返回组队副本已完成次数
		/// </summary>
		void OnteamDuplicateFreeTimes(string result)
		{

			TeamDuplicateFreeTimesResponseVo vo = new TeamDuplicateFreeTimesResponseVo();
			vo.Parse(result);

			// The times value from the reply overwrites the stored count.
			GameContext.Player.m_DuplicateTeamInfo.nDoneTimes = vo.times;
		}

        /// <summary>
        /// 获取组队副本列表
        /// </summary>
        public void duplicateList()
		{
			RequestMessage request = new RequestMessage();

			request.Action = "TeamDuplicate.duplicateList";

			Send(request);
		}


		/// <summary>
		/// 获取组队副本列表
		/// </summary>
		/// <param name="result"></param>
		void OnduplicateList(string result)
		{
			DuplicateListResponse dupMissionInfo = new DuplicateListResponse();
			dupMissionInfo.Parse(result);

			// The dungeon list is stored on the player, not returned to the caller.
			GameContext.Player.m_DuplicateTeamInfo.UpdateDuplicateList(dupMissionInfo);
		}

		/// <summary>
		/// 创建组队副本
		/// </summary>
		public void createTeamDuplicate(int dupId)
		{
			RequestMessage request = new RequestMessage();

			// The dungeon id goes out as the duplicateId field.
			request.AppendField("duplicateId", dupId);
			request.Action = "TeamDuplicate.createTeamDuplicate";

			Send(request);
		}


		/// <summary>
		/// 创建组队副本
		/// </summary>
		void OncreateTeamDuplicate(string result)
		{
			DuplicateTeamResponse vo = new DuplicateTeamResponse();
			vo.Parse(result);

			// Replies to create and join are parsed the same way and stored with
			// UpdateDuplicateTeamInfo.
			GameContext.Player.m_DuplicateTeamInfo.UpdateDuplicateTeamInfo(vo);
		}

		/// <summary>
		/// 九日活跃副本重置
		/// </summary>
		public void refreshDuplicate()
		{
			RequestMessage request = new RequestMessage();

			request.Action = "TeamDuplicate.refreshDuplicate";

			Send(request);
		}


		/// <summary>
		/// 九日活跃副本重置
		/// </summary>
		void OnrefreshDuplicate(string result)
		{
			DuplicateListResponse dupMissionInfo = new DuplicateListResponse();
			dupMissionInfo.Parse(result);
			// The reset reply is parsed as a dungeon list, the same as OnduplicateList.
			GameContext.Player.m_DuplicateTeamInfo.UpdateDuplicateList(dupMissionInfo);
		}

		/// <summary>
		/// 获取队伍列表
		/// </summary>
		/// <param name="nPageSize">页面大小</param>
		/// <param name="nCurPage">当前页面</param>
		public TeamListResponseVo teamList(int nPageSize, int nCurPage)
		{
			RequestMessage request = new RequestMessage();

			request.Action = "TeamDuplicate.teamList";
			request.AppendField("pageSize", nPageSize);
			request.AppendField("currentPage", nCurPage);
			// Paging is passed straight to the server; the reply is returned, not stored.
			string result = Send(request);

			TeamListResponseVo vo = new TeamListResponseVo();
			vo.Parse(result);
			return vo;
		}

        /// <summary>
        /// 选择出战英雄(多人副本和争霸赛副本)
        /// </summary>
		public bool heroInBattle(HeroInBattleRequestVo request)
		{
			RequestMessage message = new RequestMessage();

			message.Action = "TeamDuplicate.heroInBattle";
			// The request object is encoded into the body instead of being sent as separate
			// fields.
			message.Body = request.Encode();

			string result = Send(message);
			return ResponseHelper.IsOkay(result);
        }

		/// <summary>
		/// 加入队伍
		/// </summary>
		public void joinTeam(int teamId)
		{
			RequestMessage request = new RequestMessage();

			request.AppendField("teamId", teamId);
			request.Action = "TeamDuplicate.joinTeam";

			Send(request);
		}

		/// <summary>
		/// 加入队伍
		/// </summary>
		void OnjoinTeam(string result)
		{
			DuplicateTeamResponse vo = new DuplicateTeamResponse();
			vo.Parse(result);

			// Joining a team updates the same stored team info as creating one.
			GameContext.Player.m_DuplicateTeamInfo.UpdateDuplicateTeamInfo(vo);
		}

		/// <summary>
		/// 准备完成(队伍列表准备按钮)
		/// </summary>
		public bool battlePrepared()
		{
			RequestMessage request = new RequestMessage();

			request.Action = "TeamDuplicate.battlePrepared";

			string result = Send(request);
			return ResponseHelper.IsOkay(result);
		}

		/// <summary>
		/// 离开队伍
		/// </summary>
		public bool exitTeam(int teamId)
		{
            RequestMessage request = new RequestMessage();

            request.Action = "TeamDuplicate.exitTeam";
            request.AppendField("teamId", teamId);

            string result = Send(request);
            // The caller gets the okay result, and OnexitTeam also clears the stored team.
            return ResponseHelper.IsOkay(result);
		}


		/// <summary>
		/// 离开队伍
		/// </summary>
		void OnexitTeam(string result)
		{
			// Stored team info is reset only when the reply is okay.
			if (ResponseHelper.IsOkay(result))
			{
				GameContext.Player.m_DuplicateTeamInfo.DuplicateTeamInfo.ResetTeamInfo();
			}
		}

        /// <summary>
        /// 出发
        /// </summary>
        public bool battleStart()
		{
			RequestMessage request = new RequestMessage();

			request.Action = "TeamDuplicate.battleStart";

			string result = Send(request);
			return ResponseHelper.IsOkay(result);
		}

		/// <summary>
		/// 组队副本邀请
		/// </summary>
		/// <param name="strChanel">世界|国家|军团</param>
		public void invite(string strChanel)
		{
			RequestMessage request = new RequestMessage();

			request.Action = "TeamDuplicate.invite";
			// The channel string is sent as given.
			request.AppendField("channel", strChanel);

			Send(request);
		}
	}
    #endregion
}
