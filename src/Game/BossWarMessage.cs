/*
 * Boss war opening info, kept in the player's m_BossWarOpenInfo.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class BossWarMessage : HTTPMessage
    {
        public BossWarMessage(GameClient user)
            : base(user)
        {
        }

        public void openInfo()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "BossWar.openInfo";
            string result = Send(request);
            GameContext.Player.m_BossWarOpenInfo.Parse(result);
        }
    }
}
