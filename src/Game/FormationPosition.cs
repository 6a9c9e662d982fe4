/*
 * One formation slot: a hero index and its x and y grid position, with a copy method and a value
 * comparison.
 */
using KingAssist.Config;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class FormationPosition : VoBase
    {
        public int index;
        public int x;
        public int y;

        public FormationPosition()
        {
        }

        public FormationPosition(int nX, int nY, int nIndex)
        {
            x = nX;
            y = nY;
            index = nIndex;
        }

        public FormationPosition Clone()
        {
            return new FormationPosition(x, y, index);
        }

        /// <summary>
        /// Null returns false. The index is compared too, so the same cell holding a different hero
        /// does not count as the same position.
        /// </summary>
        public bool IsSamePosition(FormationPosition a)
        {
            if (a == null)
                return false;
            return (a.x == x && a.y == y && a.index == index);
        }
    }
}
