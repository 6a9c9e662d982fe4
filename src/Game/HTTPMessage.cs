/*
 * Base of the game's request senders. Each subclass is built by GameClient with the client itself,
 * which it reaches as GameContext. Send hands a request to the client's ResponseHandlers and returns
 * the reply body once the handlers registered for that action have run. The constructor calls the
 * Initialize, RegisterHandlers and RegisterHTTPParse hooks, so a subclass's reply handlers are
 * registered as soon as GameClient has built it.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class HTTPMessage
    {
        public GameClient GameContext;

        public HTTPMessage(GameClient user)
        {
            GameContext = user;
            Initialize();
            RegisterHandlers();
            RegisterHTTPParse();
        }

        public virtual void Initialize()
        {
        }

        public virtual void RegisterHandlers()
        {
        }

        public virtual void RegisterHTTPParse()
        {
        }

        public virtual void UnRegisterHTTPParse()
        {
        }

        protected string Send(RequestMessage req)
        {
            return GameContext.NETConnect.Send(req);
        }
    }

    static class ResponseHelper
    {
        // 返回内容非空且不是错误（"style":"ERROR"，GameClient.OnActionResult 同样据此过滤）即为成功
        public static bool IsOkay(string result)
        {
            return !string.IsNullOrEmpty(result) && !result.Contains("\"style\":\"ERROR\"");
        }
    }
}
