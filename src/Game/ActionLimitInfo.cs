using KingAssist.FrameWork;

namespace KingAssist.Game
{
	#region 资源交易信息
	/// <summary>
	/// 资源交易信息
	/// </summary>
	class ActionLimitInfo : VoBase
	{
		/// <summary>
		/// 剩余次数
		/// </summary>
		public int commonLeftTimes;

		/// <summary>
		/// 自动兑换剩余时间(秒)
		/// </summary>
		public int commonLeftSeconds = 999;

		/// <summary>
		/// 黄金兑换剩余时间(秒)
		/// </summary>
		public int goldLeftSeconds = 999;
	}
	#endregion
}
