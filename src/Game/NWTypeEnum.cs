/*
 * War type codes. ALL_WAR sits alongside the individual war kinds as its own distinct value.
 */
namespace KingAssist.Game
{
    public class NWTypeEnum
    {
        public const string ALL_WAR = "ALL_WAR";
        public const string DABENYING_WAR = "DABENYING_WAR";
        public const string LUOYANG_WAR = "LUOYANG_WAR";
        public const string NATIONAL_WAR = "NATIONAL_WAR";
        public const string NORTH_WAR = "NORTH_WAR";
    }
}
