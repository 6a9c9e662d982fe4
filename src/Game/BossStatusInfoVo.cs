/*
 * Boss status made of the god flag, hpp, lv and nm, as sent by the server.
 */
using KingAssist.FrameWork;
using KingAssist.FrameWork.serializer;
using KingAssist.FrameWork.deserializer;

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
