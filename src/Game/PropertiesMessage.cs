/*
 * Player property requests: the property list (loaded into the player's resources by the handler
 * registered under the same action), the beginner-guide step and the nickname creation.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class PropertiesMessage : HTTPMessage
    {
        public PropertiesMessage(GameClient user)
            : base(user)
        {
        }

        public override void RegisterHTTPParse()
        {
            GameContext.RegisterHandler("Properties.getProperties", OngetProperties);
        }

        public override void UnRegisterHTTPParse()
        {
            GameContext.UnregisterHandler("Properties.getProperties");
        }

        // 获取玩家属性
        public void GetProperties()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Properties.getProperties";
            Send(request);
        }

        private void OngetProperties(string result)
        {
            PlayerPropertiesResponseVo vo = new PlayerPropertiesResponseVo();
            vo.Parse(result);
            string resChange;
            GameContext.Player.Resource.Load(vo, out resChange);
        }

        // 保存新手引导进度
        public void UpdateGuideSequence(string guideType, string seq)
        {
            UpdateGuideSequenceRequestVo vo = new UpdateGuideSequenceRequestVo();
            vo.guideType = guideType;
            vo.seq = seq;
            RequestMessage request = new RequestMessage();
            request.Action = "Properties.updateGuideSequence";
            request.Body = vo.Encode();
            Send(request);
        }

        // 创建角色名
        public NicknameRequestVo CreateNcikname(string nickname)
        {
            CreateNicknameRequestVo vo = new CreateNicknameRequestVo();
            vo.nickname = nickname;
            RequestMessage request = new RequestMessage();
            request.Action = "Properties.createNickname";
            request.Body = vo.Encode();
            string result = Send(request);
            NicknameRequestVo resp = new NicknameRequestVo();
            resp.Parse(result);
            return resp;
        }
    }
}
