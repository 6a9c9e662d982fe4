/*
 * Reward card flips after the long march: the card rewards on offer, then one card ("ONE") or all
 * of them ("ALL") turned.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class TurnCardRewardMessage : HTTPMessage
    {
        public TurnCardRewardMessage(GameClient user)
            : base(user)
        {
        }

        public TurnCardRewardResponseVo getTurnCardRewards()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "TurnCardReward.getTurnCardRewards";
            string result = Send(request);
            TurnCardRewardResponseVo vo = new TurnCardRewardResponseVo();
            vo.Parse(result);
            return vo;
        }

        public TurnCardRewardResponseVo turnCard(string type)
        {
            RequestMessage request = new RequestMessage();
            request.Action = "TurnCardReward.turnCard";
            request.AppendParam("type", type);
            string result = Send(request);
            TurnCardRewardResponseVo vo = new TurnCardRewardResponseVo();
            vo.Parse(result);
            return vo;
        }
    }
}
