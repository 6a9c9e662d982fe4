/*
 * City-defence militia (城防兵) requests; GameClient builds it but nothing calls it yet.
 */
namespace KingAssist.Game
{
    class MilitiaMessage : HTTPMessage
    {
        public MilitiaMessage(GameClient user)
            : base(user)
        {
        }
    }
}
