/*
 * Wraps two membership requests to the game server. Each one builds a RequestMessage with its
 * action name and parameters, and sends it synchronously through the base class's Send. The
 * returned text is then parsed into a response object for the caller. The register and unregister
 * hooks are empty, so this class handles no pushed messages.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    internal class VipService : HTTPMessage
    {
        public VipService(GameClient user)
            : base(user)
        {

        }

        public override void RegisterHTTPParse()
        {
        }

        public override void UnRegisterHTTPParse()
        {
        }

        public ChargeInfoResponseVo ChargeInfo()
        {
            RequestMessage vo = new RequestMessage();
            vo.Action = "Vip.chargeInfo";

            string result = Send(vo);
            ChargeInfoResponseVo xmlVO = new ChargeInfoResponseVo();
            xmlVO.Parse(result);

            return xmlVO;
        }

        /// <summary>
        /// Sends the given mode as the "privilege" parameter of the request.
        /// </summary>
        public VipPrivilegeLevelResponseVo vipPrivilegeLevel(string mode)
        {
            RequestMessage vo = new RequestMessage();
            vo.Action = "Vip.vipPrivilegeLevel";
            vo.AppendParam("privilege", mode);
            string result = Send(vo);
            VipPrivilegeLevelResponseVo xmlVO = new VipPrivilegeLevelResponseVo();
            xmlVO.Parse(result);

            return xmlVO;
        }
    }
}
