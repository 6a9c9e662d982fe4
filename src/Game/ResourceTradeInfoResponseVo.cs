using KingAssist.FrameWork;

namespace KingAssist.Game
{
    /// <summary>
    /// 资源交易数据
    /// </summary>
    class ResourceTradeInfoResponseVo : JsonModel
    {
	    /// <summary>
	    /// 免费食物数量
	    /// </summary>
	    public int food = 999;

	    /// <summary>
	    /// 免费铜钱数量
	    /// </summary>
	    public int silver = 999;

	    /// <summary>
	    /// 可购买食物次数
	    /// </summary>
	    public int foodCanBuyTimes;

	    /// <summary>
	    /// 剩下的免费食物数
	    /// </summary>
	    public int freeFood;

	    /// <summary>
	    /// 剩下的免费铜钱数
	    /// </summary>
	    public int freeSilver;

	    /// <summary>
	    /// 可购买铜钱次数
	    /// </summary>
	    public int silverCanBuyTimes;	
    }
}
