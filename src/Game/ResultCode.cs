/*
 * Outcome codes with fixed values 0 to 4, where Success is 0.
 */
namespace KingAssist.Game
{
    enum ResultCode
    {
        Success = 0,
        Failed  = 1,
        Error   = 2,
        TimeOut = 3,
        NoFood  = 4,
    }
}
