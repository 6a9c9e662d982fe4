/*
 * One hero's supply rule for the long march (西域远征): LongMarchTask buys troops for the hero when
 * its troops fall to AddHpLimit percent or below, and morale when its morale falls to AddMorLimit
 * or below; a limit of 0 buys nothing. DailyAffairPage edits and saves these rules.
 */
namespace KingAssist
{
    class LongMarchSupplyOption
    {
        public int heroIdx;
        public string heroName;
        public int AddHpLimit;
        public int AddMorLimit;
    }
}
