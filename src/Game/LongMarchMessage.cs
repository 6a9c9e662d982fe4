using System;

#if ARRAYLIST
#else
#endif

using KingAssist.FrameWork;

namespace KingAssist.Game
{
    internal class LongMarchMessage : HTTPMessage
    {
        public LongMarchMessage(GameClient user)
            : base(user)
        {
        }

        public override void Initialize()
        {
        }

        /// <summary>
        /// 获取所有的名将状态
        /// </summary>
        /// <returns>HeroListResponseVo</returns>
        public HeroListResponseVo getHeroStatus()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "LongMarch.getHeroStatus";

            string response = Send(request);
            HeroListResponseVo vo = new HeroListResponseVo();
            vo.Parse(response);

            return vo;
        }

        /// <summary>
        /// 获取自己的远征状态
        /// </summary>
        /// <returns></returns>
        public TravelStationsResponseVo getMyStatus()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "LongMarch.getMyStatus";

            string response = Send(request);
            TravelStationsResponseVo vo = new TravelStationsResponseVo();
            vo.Parse(response);

            return vo;
        }

        /// <summary>
        /// 获取剩余的免费和已购买的重置次数
        /// </summary>
        /// <returns></returns>
        public GoldBuyLimitVo getBuyResetTimes()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "LongMarch.getBuyResetTimes";

            string response = Send(request);
            GoldBuyLimitVo vo = new GoldBuyLimitVo();
            vo.Parse(response);

            return vo;
        }

        /// <summary>
        /// 挑战下一关
        /// </summary>
        /// <returns></returns>
        public FightResponseVo challengeNext()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "LongMarch.challengeNext";

            string response = Send(request);
            FightResponseVo vo = new FightResponseVo();
            vo.Parse(response);

            return vo;
        }

        /// <summary>
        /// 打开商店
        /// </summary>
        /// <returns></returns>
        public longMarchShopResponseVo openShop()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "LongMarch.openShop";
            string response = Send(request);
            longMarchShopResponseVo vo = new longMarchShopResponseVo();

            vo.Parse(response);

            return vo;
        }

        /// <summary>
        /// 开宝箱
        /// </summary>
        /// <param name="nStation"></param>
        public void openBox(int nStation)
        {
            RequestMessage request = new RequestMessage();
            request.AppendParam("station", nStation);
            request.Action = "LongMarch.openBox";

            Send(request);
        }
        /// <summary>
        /// 重置
        /// </summary>
        public TravelStationsResponseVo restart()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "LongMarch.restart";

            string response = Send(request);

            TravelStationsResponseVo vo = new TravelStationsResponseVo();
            vo.Parse(response);

            return vo;
        }
        /// <summary>
        /// 购买商店里第几个Item
        /// </summary>
        /// <param name="id"></param>
        /// <param name="heroIdx"></param>
        public void buy(int id, int heroIdx)
        {
            RequestMessage request = new RequestMessage();
            request.AppendParam("id", id);
            request.AppendParam("heroIdx", heroIdx);
            request.Action = "LongMarch.buy";

            Send(request);
        }
    }
}
