/*
 * Holds march type names as string constants, one per kind of march or battle layout, and each
 * value is spelled exactly like its constant's name. A string such as these goes into the march
 * field of the request body built by CampaignMessage.getAttFormation, so the text must match what
 * the server expects character for character.
 */
namespace KingAssist.Game
{
    internal class MarchTypes
    {
        public const string ARENA = "ARENA";
        public const string ARENA_DEFENCE_LAYOUT = "ARENA_DEFENCE_LAYOUT";
        public const string CITY_ROGUE = "CITY_ROGUE";
        public const string ELITE = "ELITE";
        public const string ESCORT = "ESCORT";
        public const string LONG_MARCH = "LONG_MARCH";
        public const string NATIONAL_WAR_ATTACK_LAYOUT = "NATIONAL_WAR_ATTACK_LAYOUT";
        public const string NATIONAL_WAR_GUARD_LAYOUT = "NATIONAL_WAR_GUARD_LAYOUT";
        public const string NATIONAL_WAY_BATTLE = "NATIONAL_WAY_BATTLE";
        public const string NATIONAL_WAY_LAYOUT = "NATIONAL_WAY_LAYOUT";
        public const string OPEN_CITY = "OPEN_CITY";
        public const string OPENING_BATTLE = "OPENING_BATTLE";
        public const string PATROL_NPC = "PATROL_NPC";
        public const string PATROL_NPC_HERO = "PATROL_NPC_HERO";
        public const string PATROL_PLAYER = "PATROL_PLAYER";
        public const string TEAM_INSTANCE = "TEAM_INSTANCE";
        public const string TRAIN_MILITIA = "TRAIN_MILITIA";
        public const string TRAVEL = "TRAVEL";
        public const string TRIALS = "TRIALS";
        public const string VISIT_HERO = "VISIT_HERO";
    }
}
