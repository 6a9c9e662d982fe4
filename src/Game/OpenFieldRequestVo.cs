/*
 * Request body naming one field by its integer number.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;

    internal class OpenFieldRequestVo : JsonModel
    {
        public int field;
    }
}
