/*
 * Sends arena requests through the HTTPMessage base. Each method builds a RequestMessage with an
 * Arena action, calls Send for the reply text, and then either parses the reply into a VoBase
 * object or checks it with ResponseHelper. Only challenge sends a body.
 */
using System;

using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class ArenaService : HTTPMessage
    {
        public ArenaService(GameAssistant user)
            : base(user)
        {
        }

        /// <summary>
        /// Left empty; these requests need no setup.
        /// </summary>
        public override void Initialize()
        {
        }

        /// <summary>
        /// 当前竞技场防守队型
        /// </summary>
        public void getDefFormation()
        {
            RequestMessage msg = new RequestMessage();
            msg.Action = "Arena.getDefFormation";
            string response = Send(msg);
        }

        /// <summary>
        /// 获取竞技场状态
        /// </summary>
        /// <returns>竞技场状态，包括积分，当前排名, 剩余挑战次数，免费重置次数, 挑战CD时间(毫秒数)， 挑战奖励coin点数</returns>
        public ArenaStatusVo myArenaStatus()
        {
            RequestMessage msg = new RequestMessage();
            msg.Action = "Arena.myArenaStatus";
            String response = Send(msg);

            ArenaStatusVo info = new ArenaStatusVo();
            info.Parse(response);

            return info;
        }
        /// <summary>
        /// 换一批对手
        /// </summary>
        public DisplayRankListVo changeEnemies()
        {
            RequestMessage msg = new RequestMessage();
            msg.Action = "Arena.changeEnemies";
            String response = Send(msg);

            DisplayRankListVo vo = new DisplayRankListVo();
            vo.Parse(response);

            return vo;
        }

        /// <summary>
        /// 领取排名奖励
        /// </summary>
        public ArenaStatusVo acceptRankReward()
        {
            RequestMessage msg = new RequestMessage();
            msg.Action = "Arena.acceptRankReward";
            string response = Send(msg);

            ArenaStatusVo info = new ArenaStatusVo();
            info.Parse(response);

            return info;
        }

        public bool challenge(PlayerRankVo requstVo)
        {
            //战斗
            RequestMessage msg = new RequestMessage();
            msg.Action = "Arena.challenge";
            // The opponent's encoded form becomes the body as is, rather than being built with
            // AppendField, and Encode escapes it once more when the message is sent.
            msg.Body = requstVo.Encode();
            string response = Send(msg);

            // Reports only whether ResponseHelper accepts the reply; no battle details are
            // returned.
            return ResponseHelper.IsOkay(response);
        }
    }
}
