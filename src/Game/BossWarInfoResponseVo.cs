/*
 * Reply to the world-boss open query (BossWar.openInfo), kept on PlayerState as m_BossWarOpenInfo;
 * nothing reads a field of it.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class BossWarInfoResponseVo : JsonModel
    {
    }
}
