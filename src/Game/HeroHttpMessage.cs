/*
 * Wraps the game server's hero actions as request and reply calls. Each public method builds a
 * RequestMessage with an action name and, where needed, an encoded request body. It then sends the
 * message through Send from HTTPMessage and parses the returned text into a response object for
 * the caller. RegisterHTTPParse also hooks private handlers on GameContext to several of the same
 * action names, and only those handlers write results into shared player state (HeroManager and
 * m_FeastInfo). Methods that return nothing, such as GetPlayerHeroList, therefore only take effect
 * once RegisterHTTPParse has run.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class HeroHttpMessage : HTTPMessage
    {
        /// <summary>
        /// Each name serves both as the request Action and as the handler key in RegisterHTTPParse,
        /// so changing one value changes both sides together.
        /// </summary>
        public static string feastHero = "Hero.feastHero";
        //雇佣傭兵
        public static string fillHeroArmament = "Hero.fillHeroArmament";
        //宴会信息
        public static string getFeastInfo = "Hero.getFeastInfo";
        //获取玩家英雄列表
        public static string getPlayerHeroList = "Hero.getPlayerHeroList";
        //获取拜访侠客的详细信息
        public static string getVisitHeroInfo = "Hero.getVisitHeroInfo";
        //获取拜访侠客的列表信息 
        public static string getVisitHeroInfoList = "Hero.getVisitHeroInfoList";
        //共赴校场
        public static string matchHero = "Hero.matchHero";
        //招募武将
        public static string recruitHero = "Hero.recruitHero";
        //英雄榜的军团成员武器升级
        public static string upgradeArmyFeature = "Hero.upgradeArmyFeature";
        //将领晋升色阶
        public static string upgradeHeroColor = "Hero.upgradeHeroColor";
        //将领晋升星级
        public static string upgradeHeroStar = "Hero.upgradeHeroStar";
        public static string visitHero = "Hero.visitHero";

        public HeroHttpMessage(GameClient user)
            : base(user)
        {

        }

        /// <summary>
        /// Only these seven actions get handlers. Replies to visit info, matchHero, recruitHero,
        /// upgradeArmyFeature and the wine actions are seen only by the calling method's own parse.
        /// </summary>
        public override void RegisterHTTPParse()
        {
            this.GameContext.RegisterHandler(feastHero, new ResponseHandlers.ResponseCallback(OnFeastHero));
            this.GameContext.RegisterHandler(getPlayerHeroList, new ResponseHandlers.ResponseCallback(OnGetPlayerHeroList));
            this.GameContext.RegisterHandler(getVisitHeroInfoList, new ResponseHandlers.ResponseCallback(OnGetVisitHeroInfoList));
            this.GameContext.RegisterHandler(fillHeroArmament, new ResponseHandlers.ResponseCallback(OnfillHeroArmament));
            this.GameContext.RegisterHandler(upgradeHeroColor, new ResponseHandlers.ResponseCallback(OnupgradeHeroColor));
            this.GameContext.RegisterHandler(upgradeHeroStar, new ResponseHandlers.ResponseCallback(OnupgradeHeroStar));
            this.GameContext.RegisterHandler(getFeastInfo, new ResponseHandlers.ResponseCallback(OngetFeastInfo));
        }

        /// <summary>
        /// Removes the handlers for feastHero, the player hero list, the visit list, mercenary
        /// fill, and the colour and star upgrades, using the same keys they were registered under.
        /// </summary>
        public override void UnRegisterHTTPParse()
        {
            this.GameContext.UnregisterHandler(HeroHttpMessage.feastHero);
            this.GameContext.UnregisterHandler(HeroHttpMessage.getPlayerHeroList);
            this.GameContext.UnregisterHandler(HeroHttpMessage.getVisitHeroInfoList);
            this.GameContext.UnregisterHandler(HeroHttpMessage.fillHeroArmament);
            this.GameContext.UnregisterHandler(HeroHttpMessage.upgradeHeroColor);
            this.GameContext.UnregisterHandler(HeroHttpMessage.upgradeHeroStar);
        }

        /** 获取宴会信息。 **/
        public RefreshTimesVo GetFeastInfo()
        {
            RequestMessage action = new RequestMessage();
            action.Action = HeroHttpMessage.getFeastInfo;
            this.Send(action);
            // Returns the shared m_FeastInfo object. Its contents come only from OngetFeastInfo,
            // never from this method's own reply.
            return GameContext.Player.m_FeastInfo;
        }

        private void OngetFeastInfo(string result)
        {
            // Parses into the same object that GetFeastInfo returns, rather than into a new one.
            GameContext.Player.m_FeastInfo.Parse(result);
        }

        /** 宴请手下忠将。 **/
        public bool FeastHero(FeastHeroRequestVo request)
        {
            KingAssist.FrameWork.RequestMessage action = new KingAssist.FrameWork.RequestMessage();
            action.Action = feastHero;
            action.Body = request.Encode();
            string result = this.Send(action);
            FeastHeroResponseVo msg = new FeastHeroResponseVo();
            msg.Parse(result);
            // A feast counts as done only when the reply lists at least one hero. A null or
            // zero-length heroes array gives false.
            if (msg.heroes != null && msg.heroes.Length > 0)
                return true;
            else
                return false;
        }

        /** 雇佣傭兵。 **/
        public SingleHeroResponseVo FillHeroArmament(TroopPositionVo request)
        {
            RequestMessage action = new RequestMessage();
            action.Action = fillHeroArmament;
            action.Body = request.Encode();
            // The reply is parsed twice: once here for the caller, and once by OnfillHeroArmament,
            // which is the only path that updates HeroManager.
            string result = Send(action);

            SingleHeroResponseVo msg = new SingleHeroResponseVo();
            msg.Parse(result);
            return msg;
        }

        private void OnfillHeroArmament(string result)
        {
            SingleHeroResponseVo msg = new SingleHeroResponseVo();
            msg.Parse(result);
            // Pushes the single refreshed hero into HeroManager, the same path the colour and star
            // upgrade handlers use.
            GameContext.Player.DataManager.UpdateHeroes(msg.hero);
        }

        /**
		 * 获取玩家英雄列表。
		 */
        public void GetPlayerHeroList()
        {
            KingAssist.FrameWork.RequestMessage action = new KingAssist.FrameWork.RequestMessage();
            action.Action = getPlayerHeroList;
            // The reply text is dropped here. The hero list reaches HeroManager only through
            // OnGetPlayerHeroList.
            this.Send(action);
        }

        /**
		 * 获取访问英雄详细。
		 */
        public VisitHeroInfo GetVisitHeroInfo(VisitHeroInfoRequestVo request)
        {
            KingAssist.FrameWork.RequestMessage action = new KingAssist.FrameWork.RequestMessage();
            action.Action = getVisitHeroInfo;
            action.Body = request.Encode();
            // No handler is registered for this action, so the parsed object returned below is the
            // only record of the reply.
            string result = this.Send(action);

            VisitHeroInfo msg = new VisitHeroInfo();
            msg.Parse(result);
            return msg;
        }

        /**
		 * 共赴校场。
		 */
        public FightResponseVo MatchHero(VisitHeroInfoRequestVo request)
        {
            // Takes the same VisitHeroInfoRequestVo type as GetVisitHeroInfo, so a request built
            // for one can be reused for the other.
            KingAssist.FrameWork.RequestMessage action = new KingAssist.FrameWork.RequestMessage();
            action.Action = matchHero;
            action.Body = request.Encode();
            string result = this.Send(action);

            FightResponseVo msg = new FightResponseVo();
            msg.Parse(result);
            return msg;
        }

        /**
		 * 获取访问武将列表。
		 */
        public void GetVisitHeroInfoList()
        {
            KingAssist.FrameWork.RequestMessage action = new KingAssist.FrameWork.RequestMessage();
            action.Action = getVisitHeroInfoList;
            // The reply text is dropped here; only the registered handler parses it.
            this.Send(action);
        }

        /**
		 * 招募武将。
		 */
        public void RecruitHero(RecruitHeroRequestVo request)
        {
            KingAssist.FrameWork.RequestMessage action = new KingAssist.FrameWork.RequestMessage();
            action.Action = recruitHero;
            action.Body = request.Encode();
            // The reply is ignored, and no handler is registered for recruitHero.
            Send(action);
        }
        /**
		 * 将领晋升色阶。
		 */
        public UpgradeHeroColorResponseVo UpgradeHeroColor(UpgradeHeroColorRequestVo request)
        {
            KingAssist.FrameWork.RequestMessage action = new KingAssist.FrameWork.RequestMessage();
            action.Action = upgradeHeroColor;
            action.Body = request.Encode();
            // The caller receives the parsed reply, while OnupgradeHeroColor separately writes the
            // upgraded hero into HeroManager.
            string result = Send(action);

            UpgradeHeroColorResponseVo msg = new UpgradeHeroColorResponseVo();
            msg.Parse(result);
            return msg;
        }

        /**
		 * 将领晋升星级。
		 */
        public UpgradeHeroStarResponseVo UpgradeHeroStar(UpgradeHeroStarRequestVo request)
        {
            KingAssist.FrameWork.RequestMessage action = new KingAssist.FrameWork.RequestMessage();
            action.Action = upgradeHeroStar;
            action.Body = request.Encode();
            // As with the colour upgrade, HeroManager is updated only by OnupgradeHeroStar.
            string result = Send(action);

            UpgradeHeroStarResponseVo msg = new UpgradeHeroStarResponseVo();
            msg.Parse(result);
            return msg;
        }

        private void OnupgradeHeroColor(string result)
        {
            UpgradeHeroColorResponseVo upgradeHero = new UpgradeHeroColorResponseVo();
            upgradeHero.Parse(result);
            GameContext.Player.DataManager.UpdateHeroes(upgradeHero.hero);
        }

        /**
		 * 英雄榜的军团成员武器升级。
		 */
        public void UpgradeArmyFeature(UpdateArmyFeatureRequestVo request)
        {
            RequestMessage action = new RequestMessage();
            action.Action = upgradeArmyFeature;
            action.Body = request.Encode();
            Send(action);
        }

        private void OnFeastHero(string result)
        {
            FeastHeroResponseVo msg = new FeastHeroResponseVo();
            msg.Parse(result);
        }

        private void OnGetPlayerHeroList(string result)
        {
            MissionHerosVo heroes = new MissionHerosVo();
            heroes.Parse(result);
            // Hands the whole parsed hero list to HeroManager, unlike the upgrade handlers, which
            // pass a single hero.
            GameContext.Player.DataManager.UpdateHeroes(heroes);
        }

        private void OnGetVisitHeroInfoList(string result)
        {
            VisitHeroInfoListResponseVo msg = new VisitHeroInfoListResponseVo();
            msg.Parse(result);
        }

        private void OnupgradeHeroStar(string result)
        {
            UpgradeHeroStarResponseVo msg = new UpgradeHeroStarResponseVo();
            msg.Parse(result);
            this.GameContext.Player.DataManager.UpdateHeroes(msg.hero);
        }

        public WineInfoResponseVo getWineInfo()
        {
            RequestMessage action = new RequestMessage();
            // The action name is written inline rather than taken from a static field, and it has
            // no handler.
            action.Action = "Hero.getWineInfo";
            string result = Send(action);
            WineInfoResponseVo msg = new WineInfoResponseVo();
            msg.Parse(result);
            return msg;
        }

        public bool wineHero()
        {
            RequestMessage action = new RequestMessage();
            action.Action = "Hero.wineHero";
            string result = Send(action);
            WineHeroResponseVo msg = new WineHeroResponseVo();
            msg.Parse(result);
            // Counts as success only when the reply carries at least one item; a null or empty
            // items array gives false.
            if (msg.items != null && msg.items.Length > 0)
                return true;
            return false;
        }

        public VisitHeroInfo visitHeroActivity(string heroName)
        {
            RequestMessage action = new RequestMessage();
            action.Action = "Hero.visitHeroActivity";
            // The hero name travels as a named parameter through AppendParam, not as an encoded
            // body like the other visit requests.
            action.AppendParam("heroName", heroName);
            string result = Send(action);

            VisitHeroInfo msg = new VisitHeroInfo();
            msg.Parse(result);
            return msg;
        }
    }
}
