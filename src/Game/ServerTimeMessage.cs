/*
 * Syncs the player's clock with the game server. RegisterHTTPParse must run first so the ping
 * reply reaches OnReqServeTime; ReqServeTime sends the client's send time, and the handler hands
 * the echoed client time and the server time to AdjustTime.
 */
using System;

using KingAssist.FrameWork;


using KingAssist.Config;

namespace KingAssist.Game
{
	/// <summary>
	/// 获取服务器时间
	/// </summary>
	class ServerTimeMessage : HTTPMessage
	{
		public static string ping = "System.ping";

		public ServerTimeMessage(GameClient user)
			: base(user)
		{

		}

		public override void RegisterHTTPParse()
		{
			GameContext.RegisterHandler(ping, new ResponseHandlers.ResponseCallback(OnReqServeTime));
		}

		public override void UnRegisterHTTPParse()
		{
			GameContext.UnregisterHandler(ping);
		}

		public void ReqServeTime()
		{
			PingRequestVo request = new PingRequestVo();
			// UTC milliseconds since the Unix epoch, truncated by the cast: 1500.7 ms goes out as
			// "1500".
			TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1);
			request.clientTime = string.Format("{0}", (long)ts.TotalMilliseconds);
			RequestMessage data = new RequestMessage();

			data.Action = ping;
			data.Body = request.Encode();

			this.Send(data);
		}

		private void OnReqServeTime(string result)
		{
			PingResponseVo responseVo = new PingResponseVo();
			responseVo.Parse(result);

			long l1, l2;

			// AdjustTime runs only when both times parse as whole numbers.
			if (long.TryParse(responseVo.clientTime,out l1) &&
				long.TryParse(responseVo.serverTime,out l2))
			{
				GameContext.Player.AdjustTime(l1, l2);
			}
		}
		
	}
}
