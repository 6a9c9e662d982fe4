/*
 * Daily sign-in reward info, kept in the player's m_SighInReward.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class SignInRewardMessage : HTTPMessage
    {
        public SignInRewardMessage(GameClient user)
            : base(user)
        {
        }

        public void getInfo()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "SignInReward.getInfo";
            string result = Send(request);
            GameContext.Player.m_SighInReward.Parse(result);
        }
    }
}
