/*
 * Reply model holding exp, honor and level values as integers.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;

    internal class VipHonorResponseVo : JsonModel
    {
        public int exp;
        public int honor;
        public int level;
    }
}
