/*
 * Wraps the server's mailbox actions for one game user: opening the inbox, reading one mail and
 * claiming its attachment. Opening the inbox ignores Send's return; its reply comes back through
 * the handler registered under the same action name, which parses it and pushes the result into
 * the player's email store. Reading and claiming instead take Send's returned text directly and
 * parse it on the spot.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;
    using System;

    internal class EmailMessage : HTTPMessage
    {
        public EmailMessage(GameClient user) : base(user)
        {
        }

        /// <summary>
        /// openInBox throws away Send's return value, so its reply reaches the email store only
        /// through this registration.
        /// </summary>
        public override void RegisterHandlers()
        {
            GameContext.RegisterHandler("Email.openInBox", new ResponseHandlers.ResponseCallback(this.OnopenInBox));
        }

        public void openInBox()
        {
            RequestMessage rqvo = new RequestMessage();
            rqvo.Action = "Email.openInBox";
            base.Send(rqvo);
        }

        private void OnopenInBox(string result)
        {
            OpenInBoxResponseVo vailport = new OpenInBoxResponseVo();
            vailport.Parse(result);
            GameContext.Player.m_EmailInfo.UpdateToEmailIst(vailport);
        }

        public ReadResponseVo read(int emId)
        {
            RequestMessage rqvo = new RequestMessage();
            rqvo.Action = "Email.read";
            rqvo.AppendParam("emailId", emId);
            string result = base.Send(rqvo);
            ReadResponseVo vailport = new ReadResponseVo();
            vailport.Parse(result);
            return vailport;
        }

        public bool getAttachment(int emId)
        {
            RequestMessage rqvo = new RequestMessage();
            rqvo.Action = "Email.getAttachment";
            rqvo.AppendParam("emailId", emId);
            string result = base.Send(rqvo);
            return ResponseHelper.IsOkay(result);
        }
    }
}
