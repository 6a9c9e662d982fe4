/*
 * Activity requests; GameClient builds it but nothing calls it yet.
 */
namespace KingAssist.Game
{
    class ActivityMessage : HTTPMessage
    {
        public ActivityMessage(GameClient user)
            : base(user)
        {
        }
    }
}
