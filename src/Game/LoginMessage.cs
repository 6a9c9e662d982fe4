/*
 * Login requests: the game server's TCP address, the login itself and the notice that the
 * post-login data pull is done. The login reply is handed to GameClient.OnLoginInfoReceived, which
 * is registered under the login action.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class LoginMessage : HTTPMessage
    {
        public LoginMessage(GameClient user)
            : base(user)
        {
        }

        public override void RegisterHTTPParse()
        {
            GameContext.RegisterHandler("Login.login", GameContext.OnLoginInfoReceived);
        }

        public override void UnRegisterHTTPParse()
        {
            GameContext.UnregisterHandler("Login.login");
        }

        // 获取TCP服务器地址
        public ServerInfoResponseVo ServerInfo()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Login.serverInfo";
            string result = Send(request);
            ServerInfoResponseVo vo = new ServerInfoResponseVo();
            vo.Parse(result);
            return vo;
        }

        // 登录，结果由OnLoginInfoReceived处理
        public void Login(LoginRequestVo loginVo)
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Login.login";
            request.Body = loginVo.Encode();
            Send(request);
        }

        // 登录数据拉取完成
        public void LoginFinish()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Login.loginFinish";
            Send(request);
        }
    }
}
