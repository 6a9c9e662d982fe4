namespace KingAssist.Game
{
    /// <summary>
    /// Two-letter VIP privilege codes, matched as exact strings. BZ and BG carry the same comment
    /// but are distinct values.
    /// </summary>
    public class VipPrivilegeEnum
    {
        public const string LS = "LS"; //论势
        public const string XD = "XD"; //校点功勋
        public const string ZT = "ZT"; //征讨
        public const string BZ = "BZ"; //剿匪
        public const string BG = "BG"; //剿匪
        public const string DC = "DC"; //西域
        public const string ZC = "ZC"; //侦察
        public const string GY = "GY"; //跟随
        public const string YX = "YX"; //远行
        public const string HL = "HL"; //hl 合力值  
        public const string SS = "SS"; //锁定黑市商品
        public const string TT = "TT";  // tt 体力值   
        public const string YS = "YS"; //按次数获得黄金
        public const string MF = "MF"; //点击免费铜钱
    }
}
