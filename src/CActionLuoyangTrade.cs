/*
 * Buys food and then silver at the market while auto mode is on. Each tick reads the current trade
 * info and sends two VIP privilege queries. It then repeats TradeResource for each kind until the
 * count already done reaches the lower of the server's limit and the configured count. Every
 * purchase is followed by a pause and a check of m_bAuto, so switching off stops the buying
 * between requests. Any exception ends that tick's buying and is only logged.
 */
using System;
using System.Windows.Forms;
using KingAssist.FrameWork;
namespace KingAssist
{
    class CActionLuoyangTrade : ScheduledAction
    {
        private bool m_bAuto = false;
        /// <summary>
        /// Per-kind purchase targets for one day's count. The server's CanBuyTimes can lower them,
        /// but they are never raised.
        /// </summary>
        public int SilverTradeTimes = 1;
        public int FoodTradeTimes = 1;
        public CActionLuoyangTrade(GameClient User)
            : base(User)
        {
        }
        private GameClient User
        {
            get { return m_User as GameClient; }
        }       
        public override void OnTick()
        {
            if (m_bAuto == false)
            {
                return;
            }
            try
            {
                KingAssist.Game.ResourceTradeInfoResponseVo tradeVo = User.guideMessage.GetResourceTradeInfo();
                // Both privilege queries are sent before trading, and their results are not used
                // in this method.
                User.m_MessageVip.vipPrivilegeLevel("LS");
                User.m_MessageVip.vipPrivilegeLevel("YS");
                System.Threading.Thread.Sleep(500);
                // The loop starts from the count already done. E.g. food 0, foodCanBuyTimes 3 and
                // FoodTradeTimes 1 make one purchase, while food 1 makes none.
                for (int i = tradeVo.food; i < Math.Min(tradeVo.foodCanBuyTimes, FoodTradeTimes); i++)
                {
                    KingAssist.Game.TradeResourceResponseVo responseVo = User.guideMessage.TradeResource("FOOD");
                    // A purchase counts as successful only if got is above 0. A failure is logged
                    // but does not stop the loop.
                    if (responseVo.got > 0)
                    {
                        User.m_Logger.LogTips("成功购买一次粮草");
                    }
                    else
                    {
                        User.m_Logger.LogImportant("购买粮草失败");
                    }
                    System.Threading.Thread.Sleep(500);
                    // m_bAuto is checked again after each purchase, so a SetAutoMode(false) call
                    // made meanwhile ends the tick before the next request.
                    if (m_bAuto == false)
                    {
                        return;
                    }
                }
                for (int i = tradeVo.silver; i < Math.Min(tradeVo.silverCanBuyTimes, SilverTradeTimes); i++)
                {
                    KingAssist.Game.TradeResourceResponseVo responseVo = User.guideMessage.TradeResource("SILVER");
                    if (responseVo.got > 0)
                    {
                        User.m_Logger.LogTips("成功购买一次银两");
                    }
                    else
                    {
                        User.m_Logger.LogImportant("购买银两失败");
                    }
                    System.Threading.Thread.Sleep(500);
                    if (m_bAuto == false)
                    {
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed request or parse lands here, ends this tick and is logged with the
                // exception message only.
                User.LogInfo("TradeBuy: " + ex.Message);
            }

        }

        public void SetAutoMode(bool bAuto)
        {
            m_bAuto = bAuto;
            if (m_bAuto)
            {
                User.LogInfo("开启自动集市购买");
                Change(500);

            }
            else
            {
                // Turning auto off passes -1 to Change before logging, while turning it on
                // schedules a tick with 500.
                Change(-1);
                User.LogInfo("关闭自动集市购买");
            }
        }
    }
}
