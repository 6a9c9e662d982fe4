/*
 * The side in a personal war, with implicit values Attack 0 and Defend 1.
 */
namespace KingAssist
{
    internal enum PersonalWarSide
    {
        Attack,
        Defend
    }
}
