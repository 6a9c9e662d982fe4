/*
 * Battle reply carrying campaign status, dialog, title and stage fields. TotalPower adds up the
 * power of every hero in data.allEnemies and returns 0 when data or its enemy list is null. For
 * example, two enemies with power 1200 and 800 give 2000.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;

    internal class FightResponseVo : JsonModel
    {
        public CampaignStatusVo data;
        public string dialog;
        public string mtype;
        public string spec;
        public int stg;
        public int stgNum;
        public string title;
        public int cid;

        public int TotalPower
        {
            get
            {
                if (this.data == null)
                {
                    return 0;
                }
                if (this.data.allEnemies == null)
                {
                    return 0;
                }
                int num = 0;
                foreach (HeroInfo vo in this.data.allEnemies)
                {
                    num += vo.power;
                }
                return num;
            }
        }
    }
}
