/*
 * NPC war entry in which id is a 64-bit long, while cfgId, lv and time are 32-bit.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class DisplayNpcWarVo : JsonModel
    {
        /// <summary>
        /// cfgId
        /// </summary>
        public int cfgId;

        public string city;

        public long id;

        public int lv;

        public int time;

        public string type;	
    }
}
