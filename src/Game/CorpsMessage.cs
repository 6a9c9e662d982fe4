/*
 * Wraps the game's Corps.* server actions for the corps (军团) features. Each public method builds a
 * RequestMessage with an action name and optional fields, then sends it through the HTTPMessage
 * base. It then either parses and returns the reply itself or leaves the parsing to a registered
 * handler. RegisterHTTPParse must run before the three handler-based actions work, because their
 * public methods drop Send's return. For those actions, only the registered On* handlers write
 * results into GameContext.Player.Corps.
 */
namespace KingAssist.Game {
    using System;
    using KingAssist.FrameWork;

    // 军团消息
    internal class CorpsHttpMessage : HTTPMessage {
        public CorpsHttpMessage(GameClient user)
            : base(user) {
        }

        /// <summary>
        /// Maps three action strings to their On* parsers, so only these actions update the
        /// player's corps state without the caller seeing the reply; the other actions are not
        /// registered and are handled entirely inside their own public methods.
        /// </summary>
        public override void RegisterHTTPParse() {
            this.GameContext.RegisterHandler("Corps.getJoinedCorps", new ResponseHandlers.ResponseCallback(this.OngetJoinedCorps));
            this.GameContext.RegisterHandler("Corps.getCorpsMessageNum", new ResponseHandlers.ResponseCallback(this.OngetCorpsMessageNum));
            this.GameContext.RegisterHandler("Corps.corpsOccupyCities", new ResponseHandlers.ResponseCallback(this.OncorpsOccupyCities));
        }

        public override void UnRegisterHTTPParse() {
        }

        // 获取已加入的军团
        public void GetJoinedCorps() {
            RequestMessage request = new RequestMessage();
            request.Action = "Corps.getJoinedCorps";
            // The returned text is dropped; OngetJoinedCorps, registered under the same action
            // string, is what turns this action's reply into corps state.
            base.Send( request);
        }

        private void OngetJoinedCorps(string result) {
            JoinedCorpsResponseVo vo = new JoinedCorpsResponseVo();
            vo.Parse(result);
            GameContext.Player.Corps.UpdateJoinedCorps( vo );
        }

        // 获取军团消息数量
        public CorpsMessageNumResponseVo GetCorpsMessageNum() {
            RequestMessage request = new RequestMessage();
            request.Action = "Corps.getCorpsMessageNum";
            // Unlike GetJoinedCorps, the reply is parsed here and returned, while the handler
            // registered for this action also stores the same num into _messageCountAll.
            string result = Send(request);
            CorpsMessageNumResponseVo vo = new CorpsMessageNumResponseVo();
            vo.Parse(result);
            return vo;
        }

        private void OngetCorpsMessageNum(string result)
        {
            CorpsMessageNumResponseVo vo = new CorpsMessageNumResponseVo();
            vo.Parse(result);
            // Overwrites the stored total with the latest num rather than adding to it.
            GameContext.Player.Corps._messageCountAll = vo.num;
        }

        // 获取军团占领的城池
        public void CorpsOccupyCities(string type) {
            RequestMessage request = new RequestMessage();
            // type is passed through unchanged as a request field; the reply is parsed by
            // OncorpsOccupyCities, not here.
            request.AppendField("type", type);
            request.Action = "Corps.corpsOccupyCities";
            base.Send( request);
        }

        private void OncorpsOccupyCities(string result) {
            CorpsOccupyCitiesResponseVo vo2 = new CorpsOccupyCitiesResponseVo();
            vo2.Parse(result);
            this.GameContext.Player.Corps.UpdateOccupyCities(vo2);
        }
        // 获取捐赠信息
        public DonateInfoResponseVo getDonateInfo() {
            RequestMessage request = new RequestMessage();
            request.Action = "Corps.getDonateInfo";
            string result = Send(request);
            DonateInfoResponseVo vo = new DonateInfoResponseVo();
            vo.Parse(result);
            return vo;
        }
        // 捐赠
        public bool donate() {
            RequestMessage request = new RequestMessage();
            request.Action = "Corps.donate";
            string result = Send(request);
            // Only success or failure reaches the caller, and ResponseHelper.IsOkay decides which
            // from the raw reply.
            return ResponseHelper.IsOkay(result);
        }
        // 获取军团列表
        public CorpsQueryResponseVo getAllCorps(int pageSize, string name,int page) {
            CorpsQueryRequestVo corpsQueryRequestVo = new CorpsQueryRequestVo();
            corpsQueryRequestVo.page = page;
            corpsQueryRequestVo.pageSize = pageSize;
            corpsQueryRequestVo.name = name;

            RequestMessage request = new RequestMessage();
            request.Action = "Corps.getAllCorps";
            // The query parameters travel as an encoded body built from CorpsQueryRequestVo,
            // unlike the other requests here, which append fields.
            request.Body = corpsQueryRequestVo.Encode();
            string result = Send(request);
            CorpsQueryResponseVo vo = new CorpsQueryResponseVo();
            vo.Parse(result);
            return vo;
        }
        // 全国排行榜
        public ZhanjiRankResponseVo getNationalRank(int page) {
            RequestMessage request = new RequestMessage();
            request.AppendField("page", page);
            request.Action = "Corps.getNationalRank";
            string result = Send(request);
            ZhanjiRankResponseVo vo = new ZhanjiRankResponseVo();
            vo.Parse(result);
            return vo;
        }
        // 获取城池奖励信息
        public CorpsCityRewardResponseVo getCityRewardInfo(int myStep) {
            RequestMessage request = new RequestMessage();
            // myStep goes out as the step field, the same field name zhanjiReward uses.
            request.AppendField("step", myStep);
            request.Action = "Corps.getCityRewardInfo";
            string result = Send(request);
            CorpsCityRewardResponseVo vo = new CorpsCityRewardResponseVo();
            vo.Parse(result);
            return vo;
        }
        // 领取城池奖励
        public CorpsCityRewardResponseVo corpsCityReward() {
            RequestMessage request = new RequestMessage();
            request.Action = "Corps.corpsCityReward";
            string result = Send(request);
            // Claiming parses into the same response type as getCityRewardInfo, so callers read
            // the outcome from that object.
            CorpsCityRewardResponseVo vo = new CorpsCityRewardResponseVo();
            vo.Parse(result);
            return vo;
        }
        // 领取战绩奖励
        public ZhanjiRewardResponseVo zhanjiReward(int nStep) {
            RequestMessage request = new RequestMessage();
            request.Action = "Corps.zhanjiReward";
            request.AppendField("step", nStep);
            string result = Send(request);
            ZhanjiRewardResponseVo vo = new ZhanjiRewardResponseVo();
            vo.Parse(result);
            return vo;
        }
    }
}
