/*
 * Client for three Rogue actions, each sent synchronously with a cityId and parsed into a response
 * model. takeRogueInfo fetches the info, startRogueKill runs a single kill and returns a
 * FightResponseVo, and startRogueGangKill also sends a kill count. The type string goes out as
 * rogueType and the count as rogueKillCount.
 */
using System;
using KingAssist;
using KingAssist.FrameWork;
using KingAssist.Game;

namespace KingAssist.Game
{
    class RogueMessage : HTTPMessage
    {
        public RogueMessage(GameClient user) : base(user) { }

        public RogueInfoResponseVo takeRogueInfo(int cityId)
        {
            RequestMessage request = new RequestMessage();
            request.AppendParam("cityId", cityId);
            request.Action = "Rogue.takeRogueInfo";
            string response = Send(request);
            RogueInfoResponseVo vo = new RogueInfoResponseVo();
            vo.Parse(response);
            return vo;
        }

        public FightResponseVo startRogueKill(int cityId, string rogType)
        {
            RequestMessage request = new RequestMessage();
            request.AppendParam("cityId", cityId);
            request.AppendParam("rogueType", rogType);
            request.Action = "Rogue.startRogueKill";
            string response = Send(request);
            // A single kill is parsed into the general FightResponseVo rather than a
            // rogue-specific model.
            FightResponseVo vo = new FightResponseVo();
            vo.Parse(response);
            return vo;
        }

        public RogueGangKillResponseVo startRogueGangKill(int cityId, string rogType, int killCount)
        {
            RequestMessage request = new RequestMessage();
            request.AppendParam("cityId", cityId);
            request.AppendParam("rogueType", rogType);
            // The killCount argument is sent under the name rogueKillCount.
            request.AppendParam("rogueKillCount", killCount);
            request.Action = "Rogue.startRogueGangKill";
            string response = Send(request);
            RogueGangKillResponseVo vo = new RogueGangKillResponseVo();
            vo.Parse(response);
            return vo;
        }
    }
}
