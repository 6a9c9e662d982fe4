/*
 * Sends patrol requests to the game server synchronously. Each call builds a RequestMessage with a
 * "Patrol.*" action, blocks on Send until the reply text comes back, and parses that text into a
 * response object for the caller.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class PatrolMessage : HTTPMessage
    {
        public static string getPatrolInfo = "Patrol.getPatrolInfo";
        public static string drawPatrolCreditsRewards = "Patrol.drawPatrolCreditsRewards";
        public static string dealPatroledEvent = "Patrol.dealPatroledEvent";
        public static string confirmPatroledEvent = "Patrol.confirmPatroledEvent";
        public static string patrolEvent = "Patrol.patrolEvent";

        public PatrolMessage(GameUser user)
            : base(user)
        {
        }

        /// <summary>
        /// Nothing is registered here because replies are read straight from Send's return value,
        /// not through an action handler.
        /// </summary>
        public override void RegisterHTTPParse()
        {
        }

        public override void UnRegisterHTTPParse()
        {
        }

        /// <summary>
        /// No request body is sent; the action name alone selects the query.
        /// </summary>
        public PatrolInfoResponseVo GetPatrolInfo()
        {
            RequestMessage req = new RequestMessage();
            req.Action = PatrolMessage.getPatrolInfo;
            String resp_str = this.Send(req);

            PatrolInfoResponseVo resp = new PatrolInfoResponseVo();
            resp.Parse(resp_str);

            return resp;
        }
        /// <summary>
        /// Sends the encoded city limit data as the request body and returns the parsed campaign
        /// status.
        /// </summary>
        public CampaignStatus DealPatroledEvent(CityLimitInfo request)
        {
            RequestMessage req = new RequestMessage();
            req.Action = PatrolMessage.dealPatroledEvent;
            req.Body = request.Encode();
            String resp_str = this.Send(req);

            CampaignStatus resp = new CampaignStatus();
            resp.Parse(resp_str);

            return resp;
        }
    }
}
