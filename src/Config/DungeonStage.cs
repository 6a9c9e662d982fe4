/*
 * Plain data records loaded from config: a dungeon stage with up to five fb ids, a stage with
 * prize fields, upgrade costs per level, and shop items. Only DungeonStage has logic; it maps an
 * fb id to its slot and displays as its name.
 */
namespace KingAssist.Config
{
    class DungeonStage
    {
        public int id = 0;
        public string name;
        public int level = 0;
        public int fb1 = 0;
        public int fb2 = 0;
        public int fb3 = 0;
        public int fb4 = 0;
        public int fb5 = 0;
        public string intro;

        /// <summary>
        /// Returns the 1-based slot of fbId among fb1..fb5, checked in that order, so a duplicated
        /// id gives the lower slot; returns 0 when nothing matches. If fb3 is 1203,
        /// GetStageIndex(1203) returns 3. An fbId of 0 matches the first unset slot, because the
        /// fields default to 0.
        /// </summary>
        public int GetStageIndex(int fbId)
        {
            if (fbId == fb1)
                return 1;
            if (fbId == fb2)
                return 2;
            if (fbId == fb3)
                return 3;
            if (fbId == fb4)
                return 4;
            if (fbId == fb5)
                return 5;
            return 0;
        }
        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>
    /// Adds nine prize strings to the fields inherited from DungeonStage.
    /// </summary>
    class StageRewardInfo : DungeonStage
    {
        public string prize11;
        public string prize12;
        public string prize13;
        public string prize21;
        public string prize22;
        public string prize23;
        public string prize31;
        public string prize32;
        public string prize33;
    }

    class UpgradeCost
    {
        public int level = 0;
        public int playLevel = 0;
        public int costSilver = 0;
        public int costIron = 0;
        public int upTime = 0;
        public int caps = 0;
        public int source = 0;
    }

    class ItemInfo
    {
        public int key;//key
        public string name;//名字
        public string type;//物品分类
        public string cost;//售价
        public int num;
        public int discount;//折扣
    }
}
