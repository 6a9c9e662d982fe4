/*
 * Boss status made of the god flag, hpp, lv and nm, as sent by the server.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class BossStatusInfoVo:JsonModel
	{
        public bool god;

        public int hpp;

        public int lv;

        public string nm;
    }
}
