/*
 * Holds a config row with an id, name, level and five fb values; StagePrizeConfig adds nine prize
 * strings on top.
 */
namespace KingAssist.Config
{
	class FightBaseConfig
	{
		public int id;
		public string name;
        public int level;
		public int fb1;
		public int fb2;
		public int fb3;
		public int fb4;
        public int fb5;

		public string intro;

        /// <summary>
        /// Returns the 1-based slot holding fbId, checking fb1 through fb5 in order, so a repeated
        /// id gives its lowest slot and an absent one gives 0. Unset slots hold 0, so an fbId of 0
        /// matches the first empty slot.
        /// </summary>
        public int GetFbIndex(int fbId)
        {
            if (fbId == fb1)
            {
                return 1;
            }
            else if (fbId == fb2)
            {
                return 2;
            }
            else if (fbId == fb3)
            {
                return 3;
            }
            else if (fbId == fb4)
            {
                return 4;
            }
            else if (fbId == fb5)
            {
                return 5;
            }

            return 0; 
        }

        public override string ToString()
        {
            return name;
        }
	}


    class StagePrizeConfig : FightBaseConfig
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
}
