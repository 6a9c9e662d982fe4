/*
 * Manor (封地) requests: the estate info and building upgrades (both replies are merged into the
 * player's buildings by handlers registered under the same actions, before the pages' own
 * handlers run), armament production and hero training info, hero activities, harvests and the
 * decree office (军府) posts. The decree info reply is read by the handler PageJunFu registers.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class ManorMessage : HTTPMessage
    {
        public ManorMessage(GameClient user)
            : base(user)
        {
        }

        public override void RegisterHTTPParse()
        {
            GameContext.RegisterHandler("Manor.getManorInfo", OngetManorInfo);
            GameContext.RegisterHandler("Manor.upgradeBuilding", OnupgradeBuilding);
        }

        public override void UnRegisterHTTPParse()
        {
            GameContext.UnregisterHandler("Manor.getManorInfo");
            GameContext.UnregisterHandler("Manor.upgradeBuilding");
        }

        // 获取封地信息
        public void getManorInfo()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Manor.getManorInfo";
            Send(request);
        }

        private void OngetManorInfo(string result)
        {
            ManorProduceResponseVo vo = new ManorProduceResponseVo();
            vo.Parse(result);
            GameContext.Player.Buildings.UpdateFromResponse(vo, GameContext.Player.GetServerTime());
        }

        // 升级建筑
        public void upgradeBuilding(int field)
        {
            UpgradeBuildingRequestVo vo = new UpgradeBuildingRequestVo();
            vo.field = field;
            RequestMessage request = new RequestMessage();
            request.Action = "Manor.upgradeBuilding";
            request.Body = vo.Encode();
            Send(request);
        }

        private void OnupgradeBuilding(string result)
        {
            BuildingInfoResponseVo vo = new BuildingInfoResponseVo();
            vo.Parse(result);
            GameContext.Player.Buildings.UpdateBuilding(vo.building, GameContext.Player.GetServerTime());
        }

        // 工匠坊军械生产信息
        public ArmamentTrainInfoVo produceArmamentInfo(int field)
        {
            ProduceArmamentInfoRequestVo vo = new ProduceArmamentInfoRequestVo();
            vo.field = field;
            RequestMessage request = new RequestMessage();
            request.Action = "Manor.produceArmamentInfo";
            request.Body = vo.Encode();
            string result = Send(request);
            ArmamentTrainInfoVo resp = new ArmamentTrainInfoVo();
            resp.Parse(result);
            return resp;
        }

        // 派英雄生产军械或训练
        public bool doHeroActivity(ArmamentUpgradeRequestVo request)
        {
            RequestMessage message = new RequestMessage();
            message.Action = "Manor.doHeroActivity";
            message.Body = request.Encode();
            string result = Send(message);
            return ResponseHelper.IsOkay(result);
        }

        // 收获精铁厂、工匠坊
        public void harvestActivity(int field)
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Manor.harvestActivity";
            request.AppendParam("field", field);
            Send(request);
        }

        // 收获银库、粮仓等产出
        public void harvestProduct(int field)
        {
            HarvestProductRequestVo vo = new HarvestProductRequestVo();
            vo.field = field;
            RequestMessage request = new RequestMessage();
            request.Action = "Manor.harvestProduct";
            request.Body = vo.Encode();
            Send(request);
        }

        // 校场训练信息
        public HeroTrainingVo trainHeroInfo(int field)
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Manor.trainHeroInfo";
            request.AppendParam("field", field);
            string result = Send(request);
            HeroTrainingVo resp = new HeroTrainingVo();
            resp.Parse(result);
            return resp;
        }

        // 军府信息，由PageJunFu注册的处理函数解析
        public void decreeInfo()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Manor.decreeInfo";
            Send(request);
        }

        // 撤下军府武将
        public void retire(int decId, int pos)
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Manor.retire";
            request.AppendParam("decId", decId);
            request.AppendParam("pos", pos);
            Send(request);
        }

        // 任命军府武将
        public void appointHero(int heroIdx, int decId, int pos)
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Manor.appointHero";
            request.AppendParam("heroIdx", heroIdx);
            request.AppendParam("decId", decId);
            request.AppendParam("pos", pos);
            Send(request);
        }
    }
}
