/*
 * Describes a patrol event with city, ids, seconds, target and type.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class DisplayPatrolEventVo : JsonModel
    {
        public int city;
        public int id;
        public int idx;
        public int sec;
        public string target;
        public string type;

        public DisplayPatrolEventVo()
            : base()
        {
        }

        /// <summary>
        /// Counts two events as equal only on id, city and type, so idx, sec and target are
        /// ignored. A null argument gives false.
        /// </summary>
        public bool IsEqualto(DisplayPatrolEventVo eveVo)
        {
            return eveVo != null && eveVo.id == this.id && eveVo.city == this.city && eveVo.type == this.type;
        }
    }
}
