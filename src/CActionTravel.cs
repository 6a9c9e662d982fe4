/*
 * Plays the travel board (周游天下) by itself through TravelMessage. A tick enters the board with
 * richMan when the player is not on it and still has plays, then throws the dice while any are
 * left. Landing on a fight step (ZHANDOU) views the step, attacks it and fights with the chosen
 * formation through CampaignFighter, escaping when the fight is not won; any other step (card flip,
 * chest, shop, empty) is arrived at. When the plays and dice are used up it stops; the daily run
 * switches it on again.
 */
using System;
using System.Threading;
using KingAssist.FrameWork;
using KingAssist.Game;

namespace KingAssist
{
    /// <summary>
    /// 周游天下策略类
    /// </summary>
    class CActionTravel : ScheduledAction
    {
        private bool m_bAutoTravel;

        // 战斗阵型，null时按战力自动选择
        public HeroTeamVo FightFormation;

        public CActionTravel(GameClient User)
            : base(User)
        {
        }

        private GameClient User
        {
            get
            {
                return m_User as GameClient;
            }
        }

        public void SetAutoTravel(bool bAuto)
        {
            m_bAutoTravel = bAuto;
            if (m_bAutoTravel)
            {
                User.LogInfo("开启自动周游天下");
                Change(50);
            }
            else
            {
                Change(-1);
                User.LogInfo("关闭自动周游天下");
            }
        }

        public override void OnTick()
        {
            try
            {
                while (m_bAutoTravel)
                {
                    TravelStatusResponseVo status = User.travelMessage.getStatus();
                    if (!status.isIn)
                    {
                        if (status.canPlayTimes <= 0)
                        {
                            User.LogInfo("今日周游天下次数已用完");
                            return;
                        }
                        if (!User.travelMessage.richMan())
                        {
                            // 进入失败，一小时后再试
                            User.LogInfo("进入周游天下失败");
                            Change(60 * 60 * 1000);
                            return;
                        }
                    }

                    DiceBoardVo board = User.travelMessage.getMapInfo();
                    if (board.diceNum <= 0)
                    {
                        User.LogInfo("周游天下骰子已用完");
                        return;
                    }
                    if (!PlayOneDice(board))
                    {
                        Change(60 * 60 * 1000);
                        return;
                    }
                    Thread.Sleep(1000);
                }
            }
            catch (Exception e)
            {
                User.LogInfo("CActionTravel Exception: " + e.Message);
            }
        }

        /// <summary>
        /// Throws the dice once and handles the step it lands on. Returns false when the throw
        /// failed (no points).
        /// </summary>
        private bool PlayOneDice(DiceBoardVo board)
        {
            TravelDiceResponseVo diceVo = User.travelMessage.dice();
            if (diceVo.num1 + diceVo.num2 <= 0)
            {
                User.LogInfo("周游天下掷骰子失败");
                return false;
            }
            int nStep = diceVo.nextStep;
            string stepType = board.GetStepKey(nStep);
            User.LogInfo(string.Format("周游天下掷出{0}点，到达第{1}格：{2}", diceVo.num1 + diceVo.num2, nStep, board.GetEventName(nStep)));

            if (stepType == TravelStepTypeEnum.ZHANDOU)
            {
                User.travelMessage.viewStep(nStep);
                FightResponseVo fightVo = User.travelMessage.attack(nStep);
                RequestResult result = User.configUpdater.Process(MarchTypes.TRAVEL, fightVo, FightFormation);
                if (result != RequestResult.Success)
                {
                    // 战斗未胜利则逃跑
                    User.travelMessage.escape();
                    User.LogInfo("周游天下战斗未胜利，逃跑");
                }
            }
            else
            {
                User.travelMessage.arriveStep(nStep);
            }
            return true;
        }
    }
}
