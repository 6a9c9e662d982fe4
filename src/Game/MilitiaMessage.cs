/*
 * City-defence militia (城防兵) requests for the city the player stands in: the militia's state
 * with the day's training counts, and the start of one training battle (TRAIN_MILITIA), paid as
 * recruitType says. MilitiaWork sends them.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;

    class MilitiaMessage : HTTPMessage
    {
        public MilitiaMessage(GameClient user)
            : base(user)
        {
        }

        public MilitiaRecruitStatusResponseVo getRecruitStatus()
        {
            RequestMessage rqvo = new RequestMessage();
            rqvo.Action = "Militia.getRecruitStatus";
            string result = base.Send(rqvo);
            MilitiaRecruitStatusResponseVo vailport = new MilitiaRecruitStatusResponseVo();
            vailport.Parse(result);
            return vailport;
        }

        /// <summary>
        /// The reply opens the training battle, which the battle runner then fights.
        /// </summary>
        public FightResponseVo recruit(string recruitType)
        {
            MilitiaRecruitRequestVo vo = new MilitiaRecruitRequestVo();
            vo.recruitType = recruitType;
            RequestMessage rqvo = new RequestMessage();
            rqvo.Action = "Militia.recruit";
            rqvo.Body = vo.Encode();
            string result = base.Send(rqvo);
            FightResponseVo vailport = new FightResponseVo();
            vailport.Parse(result);
            return vailport;
        }
    }
}
