using System;

#if ARRAYLIST
#else
#endif


using KingAssist.FrameWork;

namespace KingAssist.Game
{
    internal class ArenaMessage : HTTPMessage
    {
       public ArenaMessage(GameClient user)
            :base(user)
       {
           
       }

       public override void Initialize()
       {
       }

       public void getDefFormation()
       {
           RequestMessage request = new RequestMessage();
           request.Action = "Arena.getDefFormation";

           Send(request);
       }

       // 获取当前个人竞技状态
       public ArenaStatusVo myArenaStatus()
       {
           RequestMessage request = new RequestMessage();
           request.Action = "Arena.myArenaStatus";

           string response = Send(request);
           ArenaStatusVo vo = new ArenaStatusVo();
           vo.Parse(response);

           return vo;
       }

       // 重新换一批敌人
       public RankListResponseVo2 changeEnemies()
       {
           RequestMessage request = new RequestMessage();
           request.Action = "Arena.changeEnemies";

           string response = Send(request);
           RankListResponseVo2 vo = new RankListResponseVo2();
           vo.Parse(response);

           return vo;
       }

       // 领取竞技场排名奖励
       public ArenaStatusVo acceptRankReward()
       {
           RequestMessage request = new RequestMessage();
           request.Action = "Arena.acceptRankReward";

           string response = Send(request);
           ArenaStatusVo vo = new ArenaStatusVo();
           vo.Parse(response);

           return vo;
       }

       // 挑战指定对手
       public bool challenge(ArenaChallengeRequest requstVo)
       {
           RequestMessage request = new RequestMessage();
           request.Action = "Arena.challenge";
           request.Body = requstVo.Encode();
           
           string response = Send(request);
           return ResponseHelper.IsOkay(response);
       }
    }
}
