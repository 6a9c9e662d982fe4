/*
 * Holds one account's login settings: index, login and platform names, area index, password, an
 * auto-hide value, and a wait interval that starts at zero.
 */
using System;
using System.Security.Cryptography;


namespace KingAssist
{
    public class LoginAccount
    {

        public int LoginIndex;

        public string loginName;

        public string platName;

        public int areaIndex;

        public string password;
        public System.TimeSpan WaitInterval = new System.TimeSpan(0, 0, 0);

        /// <summary>
        /// 自动隐藏
        /// </summary>
        public int autoHide;
    }
}
