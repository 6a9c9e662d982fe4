/*
 * The plain records AccountManager keeps in Setting.xml and the login dialog exchanges. The
 * manager reads and writes them by reflection over their public fields, so each holds only public
 * String or Int32 fields and a parameterless constructor; the field names are the element names.
 */
namespace KingAssist
{
    // 主窗口位置和大小
    public class FrameRect
    {
        public int left;
        public int top;
        public int Width;
        public int Height;

        /// <summary>
        /// True until a size has been saved; SaveFrameRect never stores a size of zero or less.
        /// </summary>
        public bool IsEmpty()
        {
            return Width <= 0 || Height <= 0;
        }
    }

    // 平台下的一个游戏帐户
    public class GameAccountInfo
    {
        public string loginName;
        // 只有勾选"记住密码"时才保存
        public string password;
        public int arreaIdex;
    }

    // 最后一次登录的平台和帐户
    public class LastLoginGameInfo
    {
        public string platName;
        public string loginName;
    }

    // 登录对话框预设(锁定)的平台和帐户
    public class AccountLoginInfo
    {
        public string platName;
        public string loginName;
    }
}
