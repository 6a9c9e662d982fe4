/*
 * One item class of the Luoyang page's shop-item chooser: the item type code the config lookup
 * takes ("ALL", "OTHER" or a type number) and the label the combo box shows.
 */
namespace KingAssist
{
    class ItemTypeInfo
    {
        public string ItemType;
        public string Label;

        public ItemTypeInfo(string itemType, string label)
        {
            ItemType = itemType;
            Label = label;
        }

        public override string ToString()
        {
            return Label;
        }
    }
}
