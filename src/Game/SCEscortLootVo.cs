/*
 * Escort loot result model: reward package, id and lootId, success and me flags, a prompt text,
 * and a static keyTypeMap field.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class SCEscortLootVo : JsonModel
    {
        public DisplayRewardPackageVo dis;

        public int id;
        public int lootId;
        public bool me;
        public string prompt;
        public bool success;

        public static Object keyTypeMap;
    }
}
