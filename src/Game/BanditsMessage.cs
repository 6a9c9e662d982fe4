/*
 * Bandit (剿匪) requests; GameClient builds it but nothing calls it yet.
 */
namespace KingAssist.Game
{
    class BanditsMessage : HTTPMessage
    {
        public BanditsMessage(GameClient user)
            : base(user)
        {
        }
    }
}
