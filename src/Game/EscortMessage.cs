/*
 * Escort (镖行四海) requests: the world escort info (its loot count goes into the player's escort
 * info), the enemy list, the player's escort state, cars and defence formation, quality refreshes
 * with silver or gold, starting an escort and looting another player's cart.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class EscortMessage : HTTPMessage
    {
        public EscortMessage(GameClient user)
            : base(user)
        {
        }

        // 劫镖世界信息
        public void worldInfo()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Escort.worldInfo";
            string result = Send(request);
            EscortWorldInfoResponseVo vo = new EscortWorldInfoResponseVo();
            vo.Parse(result);
            GameContext.Player.m_EscortInfo.remainLootTime = vo.remainLootTime;
        }

        // 仇人列表
        public EscortEnemyListResponseVo enemyList()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Escort.enemyList";
            string result = Send(request);
            EscortEnemyListResponseVo vo = new EscortEnemyListResponseVo();
            vo.Parse(result);
            return vo;
        }

        // 运镖状态
        public EscortInfoResponseVo info()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Escort.info";
            string result = Send(request);
            EscortInfoResponseVo vo = new EscortInfoResponseVo();
            vo.Parse(result);
            return vo;
        }

        public EscortCarResponseVo getCars()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Escort.getCars";
            string result = Send(request);
            EscortCarResponseVo vo = new EscortCarResponseVo();
            vo.Parse(result);
            return vo;
        }

        // 护镖阵型
        public EscortDefResponseVo getDefFormation(int id)
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Escort.getDefFormation";
            request.AppendParam("id", id);
            string result = Send(request);
            EscortDefResponseVo vo = new EscortDefResponseVo();
            vo.Parse(result);
            return vo;
        }

        public bool saveDefFormation(HeroTeamVo formation)
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Escort.saveDefFormation";
            request.Body = formation.Encode();
            string result = Send(request);
            return ResponseHelper.IsOkay(result);
        }

        // 银币刷新镖车品质
        public EscortRefreshResponseVo useSilverRefresh()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Escort.useSilverRefresh";
            string result = Send(request);
            EscortRefreshResponseVo vo = new EscortRefreshResponseVo();
            vo.Parse(result);
            return vo;
        }

        // 黄金刷新镖车品质
        public EscortRefreshResponseVo useGoldRefresh()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Escort.useGoldRefresh";
            string result = Send(request);
            EscortRefreshResponseVo vo = new EscortRefreshResponseVo();
            vo.Parse(result);
            return vo;
        }

        public bool startEscort()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Escort.startEscort";
            string result = Send(request);
            return ResponseHelper.IsOkay(result);
        }

        // 劫镖
        public FightResponseVo loot(int id)
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Escort.loot";
            request.AppendParam("id", id);
            string result = Send(request);
            FightResponseVo vo = new FightResponseVo();
            vo.Parse(result);
            return vo;
        }
    }
}
