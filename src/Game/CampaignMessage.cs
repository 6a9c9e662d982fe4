/*
 * Sends campaign, trial and elite battle requests for one game user and turns each reply into a
 * typed result. Every method builds a RequestMessage with an action name. It then adds either
 * named parameters or an encoded request object as the body, and sends it synchronously. Finally
 * it parses the returned text into a new reply object, or reports only whether the reply was okay.
 * No handlers are registered, so every result comes from the direct return of Send.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;
    using System;

    internal class CampaignMessage : HTTPMessage
    {
        public CampaignMessage(GameClient user) : base(user)
        {
        }

        /// <summary>
        /// Left empty because every campaign call reads its reply from Send's return value and not
        /// from a callback.
        /// </summary>
        public override void RegisterHandlers()
        {
        }

        /// <summary>
        /// The march type goes in the encoded body's march field, not as a named parameter, and the
        /// reply is parsed into an AttackFormationVo holding chief, food cost, power and hero
        /// slots.
        /// </summary>
        public AttackFormationVo getAttFormation(string type)
        {
            MarchRequestVo vo = new MarchRequestVo();
            vo.march = type;
            RequestMessage rqvo = new RequestMessage();
            rqvo.Action = "Campaign.getAttFormation";
            rqvo.Body = vo.Encode();
            string result = base.Send(rqvo);
            AttackFormationVo vailport = new AttackFormationVo();
            vailport.Parse(result);
            return vailport;
        }

        /// <summary>
        /// Sends no parameters or body, so the reply depends only on what the server holds for this
        /// user's session.
        /// </summary>
        public WarEncounterVo nextEnemies()
        {
            RequestMessage rqvo = new RequestMessage();
            rqvo.Action = "Campaign.nextEnemies";
            string result = base.Send(rqvo);
            WarEncounterVo vailport = new WarEncounterVo();
            vailport.Parse(result);
            return vailport;
        }

        /// <summary>
        /// Sends the team with its chief cleared to -1, then puts the caller's chief back, so the
        /// same HeroTeamVo can be passed on to saveFormation with its chief intact. Example: with
        /// chief 3, the encoded body carries -1 and the object holds 3 again on return. If Send or
        /// Parse throws, the restore line never runs and the object keeps -1.
        /// </summary>
        public FoodPowerInfoVo evalMarchFormation(HeroTeamVo request)
        {
            int num = request.chief;
            request.chief = -1;
            RequestMessage rqvo = new RequestMessage();
            rqvo.Action = "Campaign.evalMarchFormation";
            rqvo.Body = request.Encode();
            string result = base.Send(rqvo);
            FoodPowerInfoVo vailport = new FoodPowerInfoVo();
            vailport.Parse(result);
            request.chief = num;
            return vailport;
        }

        /// <summary>
        /// Sends the team exactly as given, chief included, unlike evalMarchFormation.
        /// </summary>
        public FoodPowerInfoVo saveFormation(HeroTeamVo request)
        {
            RequestMessage rqvo = new RequestMessage();
            rqvo.Action = "Campaign.saveFormation";
            rqvo.Body = request.Encode();
            string result = base.Send(rqvo);
            FoodPowerInfoVo vailport = new FoodPowerInfoVo();
            vailport.Parse(result);
            return vailport;
        }

        /// <summary>
        /// Takes an EvalFormationRequestVo instead of a HeroTeamVo, but returns the same
        /// FoodPowerInfoVo shape as the march evaluation and the save.
        /// </summary>
        public FoodPowerInfoVo evalFormation(EvalFormationRequestVo request)
        {
            RequestMessage rqvo = new RequestMessage();
            rqvo.Action = "Campaign.evalFormation";
            rqvo.Body = request.Encode();
            string result = base.Send(rqvo);
            FoodPowerInfoVo vailport = new FoodPowerInfoVo();
            vailport.Parse(result);
            return vailport;
        }

        /// <summary>
        /// Camp and type travel in an encoded TrialsRequestVo body, and the reply is parsed into
        /// the same FightResponseVo that eliteFight returns.
        /// </summary>
        public FightResponseVo trialsFight(int camp, string type)
        {
            TrialsRequestVo vo = new TrialsRequestVo();
            vo.camp = camp;
            vo.type = type;
            RequestMessage rqvo = new RequestMessage();
            rqvo.Action = "Campaign.trialsFight";
            rqvo.Body = vo.Encode();
            string result = base.Send(rqvo);
            FightResponseVo vailport = new FightResponseVo();
            vailport.Parse(result);
            return vailport;
        }

        /// <summary>
        /// Reports only whether ResponseHelper judged the reply okay; no battle data from the reply
        /// is kept.
        /// </summary>
        public bool fightNext()
        {
            RequestMessage rqvo = new RequestMessage();
            rqvo.Action = "Campaign.fightNext";
            string result = base.Send(rqvo);
            return ResponseHelper.IsOkay(result);
        }

        /// <summary>
        /// Returns the remaining daily counts; eliteBuyTime returns the same DailyTimesVo shape
        /// after a purchase.
        /// </summary>
        public DailyTimesVo getLeftTimes()
        {
            RequestMessage rqvo = new RequestMessage();
            rqvo.Action = "Campaign.getLeftTimes";
            string result = base.Send(rqvo);
            DailyTimesVo vailport = new DailyTimesVo();
            vailport.Parse(result);
            return vailport;
        }

        public TrialsInfoResponseVo getTrialsInfo()
        {
            RequestMessage rqvo = new RequestMessage();
            rqvo.Action = "Campaign.getTrialsInfo";
            string result = base.Send(rqvo);
            TrialsInfoResponseVo vailport = new TrialsInfoResponseVo();
            vailport.Parse(result);
            return vailport;
        }

        /// <summary>
        /// Elite fights pass stage, chapter and difficulty as named parameters instead of a body,
        /// appended in the order stage, chapter, difficult.
        /// </summary>
        public FightResponseVo eliteFight(int chapId, int stageId, string difficult)
        {
            RequestMessage rqvo = new RequestMessage();
            rqvo.AppendParam("stage", stageId);
            rqvo.AppendParam("chapter", chapId);
            rqvo.AppendParam("difficult", difficult);
            rqvo.Action = "Campaign.eliteFight";
            string result = base.Send(rqvo);
            FightResponseVo vailport = new FightResponseVo();
            vailport.Parse(result);
            return vailport;
        }

        /// <summary>
        /// Loads one elite chapter by its id, while eliteGetAllInfos returns the list of all
        /// chapters.
        /// </summary>
        public EliteChapterResponseVo eliteGetCampaignInfo(int chapId)
        {
            RequestMessage rqvo = new RequestMessage();
            rqvo.AppendParam("chapter", chapId);
            rqvo.Action = "Campaign.eliteGetCampaignInfo";
            string result = base.Send(rqvo);
            EliteChapterResponseVo vailport = new EliteChapterResponseVo();
            vailport.Parse(result);
            return vailport;
        }

        public ChapterListVo eliteGetAllInfos()
        {
            RequestMessage rqvo = new RequestMessage();
            rqvo.Action = "Campaign.eliteGetAllInfos";
            string result = base.Send(rqvo);
            ChapterListVo vailport = new ChapterListVo();
            vailport.Parse(result);
            return vailport;
        }

        public bool quitCampaign()
        {
            RequestMessage rqvo = new RequestMessage();
            rqvo.Action = "Campaign.quitCampaign";
            string result = base.Send(rqvo);
            return ResponseHelper.IsOkay(result);
        }

        public DailyTimesVo eliteBuyTime()
        {
            RequestMessage rqvo = new RequestMessage();
            rqvo.Action = "Campaign.eliteBuyTime";
            string result = base.Send(rqvo);
            DailyTimesVo vailport = new DailyTimesVo();
            vailport.Parse(result);
            return vailport;
        }

        /// <summary>
        /// True only when the reply is judged okay; the trial type is sent as a named parameter.
        /// </summary>
        public bool trialsBuyTimes(string type)
        {
            RequestMessage rqvo = new RequestMessage();
            rqvo.Action = "Campaign.trialsBuyTimes";
            rqvo.AppendParam("type", type);
            string result = base.Send(rqvo);
            return ResponseHelper.IsOkay(result);
        }
    }
}
