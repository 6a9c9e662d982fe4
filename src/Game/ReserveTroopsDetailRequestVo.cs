/*
 * Request model with city and uid, the same names that reserveTroopsDetail sends as parameters.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class ReserveTroopsDetailRequestVo : JsonModel
    {
        public int city;
        public string uid;
    }
}
