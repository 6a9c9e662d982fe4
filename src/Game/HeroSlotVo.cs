/*
 * Formation slot holding a hero index and an x/y position. Clone copies all three values, and
 * IsSameSlot compares all three, returning false for null.
 */
namespace KingAssist.Game
{
	internal class HeroSlotVo : KingAssist.FrameWork.JsonModel
	{
		public HeroSlotVo()
		{
		}

		public HeroSlotVo(int nX, int nY, int nIndex)
		{
			this.x = nX;
			this.y = nY;
			this.index = nIndex;
		}

		public HeroSlotVo Clone()
		{
			return new HeroSlotVo(this.x, this.y, this.index);
		}

		public bool IsSameSlot(HeroSlotVo a)
		{
			return a != null && a.x == this.x && a.y == this.y && a.index == this.index;
		}

		public int index;

		public int x;

		public int y;
	}
}
