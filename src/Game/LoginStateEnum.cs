/*
 * Login and work state strings for an account. They are compared as text, so each value, including
 * IsLoginFialed, must match the spelling used wherever it is checked.
 */
namespace KingAssist.Game
{
    public class LoginStateEnum
    {
        public const string IsNormal = "IsNormal";

        //正在处理中
        public const string IsProcessing = "IsProcessing";

        //正在登录中
        public const string IsLogining = "IsLogining";
        //已经登录
        public const string IsLogined = "IsLogined";

        public const string IsWorking = "IsWorking";

        public const string IsExited = "IsExited";

        //未知的状态
        public const string IsUnknown = "IsUnknown";

        public const string IsLoginFialed = "IsLoginFialed";
    }
}
