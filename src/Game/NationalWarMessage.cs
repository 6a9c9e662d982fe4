/*
 * Client for the NationalWar server actions. Most methods build a RequestMessage from an action
 * name plus either named parameters or a body from a request model's Encode. They call Send
 * synchronously and parse the returned string into a response model. For actions that return no
 * data, they return ResponseHelper.IsOkay instead. getMyTroops works differently: RequestMyTroops
 * ignores Send's return value, and RegisterHandlers binds OngetMyTroops to that action name in
 * GameContext. OngetMyTroops parses the result into SCMyTroopsVo and updates the player's
 * m_NationWarInfo, so RegisterHandlers must run first for troop replies to be applied.
 */
using System;
using KingAssist;
using KingAssist.FrameWork;
using KingAssist.Game;

namespace KingAssist.Game
{
    class NationalWarMessage : HTTPMessage
    {
        public NationalWarMessage(GameClient user)
            : base(user)
        {
        }

        public override void RegisterHandlers()
        {
            // This string must match the action RequestMyTroops sends, or its results never reach
            // OngetMyTroops.
            GameContext.RegisterHandler("NationalWar.getMyTroops", new ResponseHandlers.ResponseCallback(OngetMyTroops));
        }

        public void RequestMyTroops()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "NationalWar.getMyTroops";
            // The return value of Send is not used here; troop data is applied in OngetMyTroops.
            Send(request);
        }

        void OngetMyTroops(string result)
        {
            // Parses the raw result and passes it straight to the player's nation-war state.
            SCMyTroopsVo vo = new SCMyTroopsVo();
            vo.Parse(result);
            GameContext.Player.m_NationWarInfo.UpdateTroops(vo);
        }

        public ReserveTroopsResponseVo getCorpsReserveTroops()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "NationalWar.getCorpsReserveTroops";
            // Blocks until Send returns, then parses the string into a ReserveTroopsResponseVo.
            string response = Send(request);
            ReserveTroopsResponseVo vo = new ReserveTroopsResponseVo();
            vo.Parse(response);
            return vo;
        }

        public ReserveTroopsDetailResponseVo reserveTroopsDetail(int cityId, string uid)
        {
            RequestMessage request = new RequestMessage();
            request.Action = "NationalWar.reserveTroopsDetail";
            // This action takes its city id under the name city, not cityId as the other actions
            // here do.
            request.AppendParam("city", cityId);
            request.AppendParam("uid", uid);
            string response = Send(request);
            ReserveTroopsDetailResponseVo vo = new ReserveTroopsDetailResponseVo();
            vo.Parse(response);
            return vo;
        }

        public InMissionHerosResponseVo inMissionHeros(string warType, string side)
        {
            RequestMessage request = new RequestMessage();
            request.Action = "NationalWar.inMissionHeros";
            // The warType argument is sent under the parameter name nwtype.
            request.AppendParam("side", side);
            request.AppendParam("nwtype", warType);
            string response = Send(request);
            InMissionHerosResponseVo vo = new InMissionHerosResponseVo();
            vo.Parse(response);
            return vo;
        }

        public SendReserveTroopsResponseVo sendCorpsReserveTroops(SendCorpsTroopsRequestVo reqVo)
        {
            RequestMessage request = new RequestMessage();
            request.Action = "NationalWar.sendCorpsReserveTroops";
            // Sends the encoded request model as the message body instead of appending named
            // parameters.
            request.Body = reqVo.Encode();
            string response = Send(request);
            SendReserveTroopsResponseVo vo = new SendReserveTroopsResponseVo();
            vo.Parse(response);
            return vo;
        }

        public NationalWarEnterResponseVo enterWar(int cityId)
        {
            RequestMessage request = new RequestMessage();
            request.Action = "NationalWar.enterWar";
            request.AppendParam("cityId", cityId);
            string response = Send(request);
            NationalWarEnterResponseVo vo = new NationalWarEnterResponseVo();
            vo.Parse(response);
            return vo;
        }

        public bool leaveWar(int cityId)
        {
            RequestMessage request = new RequestMessage();
            request.Action = "NationalWar.leaveWar";
            request.AppendParam("cityId", cityId);
            string response = Send(request);
            // Returns only whether the response is okay; nothing in it is parsed.
            return ResponseHelper.IsOkay(response);
        }

        public ChooseSideResponseVo chooseSide(int cityId, string side)
        {
            RequestMessage request = new RequestMessage();
            request.Action = "NationalWar.chooseSide";
            request.AppendParam("cityId", cityId);
            request.AppendParam("side", side);
            string response = Send(request);
            ChooseSideResponseVo vo = new ChooseSideResponseVo();
            vo.Parse(response);
            return vo;
        }

        public SendTroopsResponseVo sendTroops(SendTroopRequestVo request)
        {
            // The method's parameter is already named request, so the outgoing message is called
            // _request.
            RequestMessage _request = new RequestMessage();
            _request.Action = "NationalWar.sendTroops";
            _request.Body = request.Encode();
            string response = Send(_request);
            SendTroopsResponseVo vo = new SendTroopsResponseVo();
            vo.Parse(response);
            return vo;
        }

        public bool retreatAllTroops(int cityId)
        {
            RequestMessage request = new RequestMessage();
            request.Action = "NationalWar.retreatAllTroops";
            request.AppendParam("cityId", cityId);
            string response = Send(request);
            // Like leaveWar, this reports only whether the response is okay.
            return ResponseHelper.IsOkay(response);
        }

        public bool pullBackCorpsReserveTroops(string troopId)
        {
            RequestMessage request = new RequestMessage();
            request.Action = "NationalWar.pullBackCorpsReserveTroops";
            // The troop id is sent under the parameter name uid.
            request.AppendParam("uid", troopId);
            string response = Send(request);
            return ResponseHelper.IsOkay(response);
        }

        public NationCardPanelResponseVo acquireNationCardPanelInfo()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "NationalWar.acquireNationCardPanelInfo";
            string response = Send(request);
            NationCardPanelResponseVo vo = new NationCardPanelResponseVo();
            vo.Parse(response);
            return vo;
        }

        public NationCardRewardResponseVo convertNationCardReward(int cardCount)
        {
            RequestMessage request = new RequestMessage();
            request.Action = "NationalWar.convertNationCardReward";
            // The number of cards goes out as cardCount, and the reply is parsed into a
            // NationCardRewardResponseVo.
            request.AppendParam("cardCount", cardCount);
            string response = Send(request);
            NationCardRewardResponseVo vo = new NationCardRewardResponseVo();
            vo.Parse(response);
            return vo;
        }
    }
}
