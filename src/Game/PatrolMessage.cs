/*
 * Fetches patrol information and resolves a patrolled city's event through blocking requests.
 * Unlike the ping message it registers no handlers: each method builds a RequestMessage with its
 * action name, takes the string Send returns and parses it into a response object for the caller.
 */
using System;

using KingAssist.FrameWork;
using System.Windows.Forms;
using KingAssist.Config;

namespace KingAssist.Game
{
	class PatrolMessage : HTTPMessage
	{
		public static string getPatrolInfo = "Patrol.getPatrolInfo";
		public static string dealPatroledEvent = "Patrol.dealPatroledEvent";
		public static string confirmPatroledEvent = "Patrol.confirmPatroledEvent";
		public static string drawPatrolCreditsRewards = "Patrol.drawPatrolCreditsRewards";
		public static string patrolEvent = "Patrol.patrolEvent";

		public PatrolMessage(GameClient user)
			: base(user)
		{
		}

		public override void RegisterHTTPParse()
		{
		}

		public override void UnRegisterHTTPParse()
		{
		}

		public PatrolInfoResponseVo GetPatrolInfo()
		{
			RequestMessage data = new RequestMessage();
			data.Action = getPatrolInfo;
			// No body is set; the action name alone selects the query.
			string result = this.Send(data);

			PatrolInfoResponseVo responseVo = new PatrolInfoResponseVo();
			responseVo.Parse(result);

            return responseVo;
		}

		public FightResponseVo DealPatroledEvent(CityRequestVo request)
		{
			RequestMessage data = new RequestMessage();

			data.Action = dealPatroledEvent;
			// The city id request is encoded as the body, and the reply is read as a fight result.
			data.Body = request.Encode();

			string result = this.Send(data);
			FightResponseVo response = new FightResponseVo();
			response.Parse(result);

            return response;
		}
	}
}
