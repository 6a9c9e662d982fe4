/*
 * Holds one shop item: key, name, type, cost, count and discount.
 */
namespace KingAssist.Config
{
	class ShopItemConfig
	{
        public int key;
		public string name;
		public string type;
		public string cost;
		public int num;
		public int discount;
	}
}
