/*
 * Wraps the month sign-in actions as calls on the shared HTTPMessage base. Each method builds a
 * RequestMessage with an action name and sends it for the user given to the constructor. getInfo
 * parses the reply into a MonthSignInInfoResponseVo, and the other methods reduce the reply to a
 * success flag through ResponseHelper.IsOkay. The methods keep no state of their own, so they can
 * be called in any order.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game {
    //-------------------------------------------------
    //          月签到类
    //-------------------------------------------------
    internal class MonthSignInMessage : HTTPMessage {

        public MonthSignInMessage(GameClient user) : base(user) {

        }

        #region 新功能

        /// <summary>
        /// 获取当前签到信息
        /// </summary>
        /// <returns></returns>
        public MonthSignInInfoResponseVo getInfo() {
            RequestMessage request = new RequestMessage();
            request.Action = "MonthSignIn.getInfo";

            // Send returns the raw reply text, and Parse reads that text into the value object.
            string response = Send(request);
            MonthSignInInfoResponseVo vo = new MonthSignInInfoResponseVo();
            vo.Parse(response);

            return vo;
        }

        /// <summary>
        /// 补签金币
        /// </summary>
        /// <returns></returns>
        public bool signInGold() {
            RequestMessage request = new RequestMessage();
            request.Action = "MonthSignIn.signInGold";

            string response = Send(request);
            return ResponseHelper.IsOkay(response);
        }

        /// <summary>
        /// 补签
        /// </summary>
        /// <returns></returns>
        public bool signInPre(int nDay) {
            RequestMessage request = new RequestMessage();
            // AppendParam opens the body with a brace and writes the day as a bare number, so nDay
            // 3 gives {"day":3. Setting Action afterwards leaves the body as it is.
            request.AppendParam("day", nDay);

            request.Action = "MonthSignIn.signInPre";

            string response = Send(request);
            return ResponseHelper.IsOkay(response);
        }

        /// <summary>
        /// 签到
        /// </summary>
        /// <returns></returns>
        public bool signInToday() {
            RequestMessage request = new RequestMessage();
            request.Action = "MonthSignIn.signInToday";

            string response = Send(request);
            return ResponseHelper.IsOkay(response);
        }

        #endregion
    }
}
