/*
 * Wraps NorthMarch server actions as request methods over HTTPMessage. Each builds a
 * RequestMessage named after the action, calls Send, and parses the returned string into a
 * response object. northCitySituation ignores Send's return value. Results for that action go to
 * OnNorthCitySituation, which RegisterHandlers binds to the same action name.
 */
using System;
using KingAssist.FrameWork;
using KingAssist.Config;

namespace KingAssist.Game
{
    /// <summary>
    /// 行军守城相关处理
    /// </summary>
    class ReserveMessage : HTTPMessage
    {
        public ReserveMessage(GameClient user) : base(user)
        {
        }
        public override void RegisterHandlers()
        {
            // The name must match the action sent by northCitySituation for the handler to run.
            GameContext.RegisterHandler("NorthMarch.northCitySituation", OnNorthCitySituation);
        }
        public MarchProgressResponseVo marchProgress()
        {
            RequestMessage message = new RequestMessage();
            message.Action = "NorthMarch.marchProgress";
            string result = this.Send(message);

            MarchProgressResponseVo resp = new MarchProgressResponseVo();
            resp.Parse(result);

            return resp;
        }
        public NationalWarEnterResponseVo enterWar()
        {
            RequestMessage message = new RequestMessage();
            message.Action = "NorthMarch.enterWar";
            string result = this.Send(message);

            NationalWarEnterResponseVo resp = new NationalWarEnterResponseVo();
            resp.Parse(result);

            return resp;
        }
        public bool leaveWar()
        {
            RequestMessage message = new RequestMessage();
            message.Action = "NorthMarch.leaveWar";
            string result = this.Send(message);

            // Only a success flag from ResponseHelper.IsOkay is returned. The reply body is not
            // parsed.
            return ResponseHelper.IsOkay(result);
        }
        public InMissionHerosResponseVo inMissionHeros()
        {
            RequestMessage message = new RequestMessage();
            message.Action = "NorthMarch.inMissionHeros";
            string result = this.Send(message);

            InMissionHerosResponseVo resp = new InMissionHerosResponseVo();
            resp.Parse(result);

            return resp;
        }
        public SendTroopsResponseVo sendTroops(SendTroopRequestVo request)
        {
            RequestMessage message = new RequestMessage();
            message.Action = "NorthMarch.sendTroops";
            // The only request here that carries a body: the encoded SendTroopRequestVo.
            message.Body = request.Encode();
            string result = this.Send(message);

            SendTroopsResponseVo resp = new SendTroopsResponseVo();
            resp.Parse(result);

            return resp;
        }
        public void northCitySituation()
        {
            RequestMessage message = new RequestMessage();
            message.Action = "NorthMarch.northCitySituation";
            this.Send(message);
        }
        private void OnNorthCitySituation(string result)
        {
            NorthCitySituationResponseVo vo = new NorthCitySituationResponseVo();
            vo.Parse(result);
            // GetCityInfoByID must return a city, since its citySituationVo is dereferenced.
            CityInfo city = GameContext.Player.Map.GetCityInfoByID(129);
            // The parsed st data is passed together with the cached city situation to
            // GameUtils.CopyMatchingMembers. The player's city status is then recomputed, and
            // listeners are notified with the city's id.
            GameUtils.CopyMatchingMembers(vo.st, city.citySituationVo);
            GameContext.Player.UpdateCityStatus();

            GameContext.NotifyCitySituationUpdated(city.id);
        }
    }
}
