/*
 * Lists outcome codes for a game request, with NoFood as its own result besides failure, error and
 * time-out.
 */
namespace KingAssist.Game
{
    enum RequestResult
    {
        Success = 0,
        Failed = 1,
        Error = 2,
        TimeOut = 3,
        NoFood = 4,
    }
}
