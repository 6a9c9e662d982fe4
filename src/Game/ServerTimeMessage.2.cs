/*
 * Measures the gap between the client clock and the game server clock with one ping round trip.
 * ReqServeTime sends the local time under the "System.ping" action. After RegisterHTTPParse has
 * bound the handler, the reply arrives in OnReqServeTime, which passes both timestamps to the
 * player's AdjustTime.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class ServerTimeMessage : HTTPMessage
    {
        public static string ping = "System.ping";
        public ServerTimeMessage(GameUser user) : base(user)
        {
        }

        public override void RegisterHTTPParse()
        {
            GameContext.AddActionHandler(ServerTimeMessage.ping, new HttpParser.MessageHandler(OnReqServeTime));
        }
        public override void UnRegisterHTTPParse()
        {
            GameContext.RemoveActionHandler(ServerTimeMessage.ping);
        }
        public void ReqServeTime()
        {
            PingRequestVo req = new PingRequestVo();
            // Milliseconds since the Unix epoch in UTC, sent as a decimal string; 1.5 seconds past
            // the epoch is sent as "1500".
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            req.clientTime = string.Format("{0}", (long)ts.TotalMilliseconds);
            RequestMessage hrequest = new RequestMessage();
            hrequest.Action = ServerTimeMessage.ping;
            hrequest.Body = req.Encode();

            this.Send(hrequest);
        }

        private void OnReqServeTime(string result)
        {
            PingResponseVo resp = new PingResponseVo();
            resp.Parse(result);

            long clientTs, serverTs;

            // The reply is applied only when both timestamps parse as 64-bit integers; otherwise
            // it is ignored.
            if (Int64.TryParse(resp.clientTime, out clientTs) && Int64.TryParse(resp.serverTime, out serverTs))
            {
                GameContext.Player.AdjustTime(clientTs, serverTs);
            }
        }
    }
}
