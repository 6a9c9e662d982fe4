/*
 * Names one property and its changed value, both kept as strings.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;

    internal class PropertyDifVo : JsonModel
    {
        public string property;
        public string value;
    }
}
