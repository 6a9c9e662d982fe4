/*
 * War state codes, from idle, through not yet started and preparing, to started.
 */
namespace KingAssist.Game
{
    public class NWStateEnum
    {
        public const string IDLE = "IDLE";//空闲
        public const string INIT = "INIT";//还未开战
        public const string PREPARING = "PREPARING";//备战中
        public const string STARTED = "STARTED";//开战
    }
}
