/*
 * Sends shop and resource-trade requests and parses each reply directly from the string Send
 * returns. No push handlers are registered. Shop replies get their type set on the client side. A
 * purchase counts as done only when the reply echoes the requested type and slot index.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    /// <summary>
    /// 商店与资源交易
    /// </summary>
    class ShopMessage : HTTPMessage
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="user"></param>
        public ShopMessage(GameClient user) : base(user)
        {
        }

        /// <summary>
        /// 注册服务器消息
        /// </summary>
        public override void RegisterHTTPParse()
        {
        }

        /// <summary>
        /// 注销服务器消息
        /// </summary>
        public override void UnRegisterHTTPParse()
        {
        }

        /// <summary>
        /// 获取资源交易信息
        /// </summary>
        public ResourceTradeInfoResponseVo GetResourceTradeInfo()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Shop.getResourceTradeInfo";

            string result = Send(request);

            ResourceTradeInfoResponseVo vo = new ResourceTradeInfoResponseVo();
            vo.Parse(result);
            return vo;
        }

        /// <summary>
        /// 交易资源
        /// </summary>
        /// <param name="tradeType">交易类型</param>
        public TradeResourceResponseVo TradeResource(string tradeType)
        {
            TradeResourceRequestVo tradeVo = new TradeResourceRequestVo();
            // The trade type is put in the field named resouce, which the request encodes into the
            // body.
            tradeVo.resouce = tradeType;

            RequestMessage request = new RequestMessage();
            request.Action = "Shop.tradeResource";
            request.Body = tradeVo.Encode();

            string result = Send(request);

            TradeResourceResponseVo vo = new TradeResourceResponseVo();
            vo.Parse(result);
            return vo;
        }

        /// <summary>
        /// 获取商店下次刷新时间
        /// </summary>
        public ShopNextRefreshTimeResponseVo shopNextRefreshTime()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Shop.shopNextRefreshTime";

            string result = Send(request);

            ShopNextRefreshTimeResponseVo vo = new ShopNextRefreshTimeResponseVo();
            vo.Parse(result);
            return vo;
        }

        /// <summary>
        /// 获取商店信息
        /// </summary>
        /// <param name="type">商店类型</param>
        public ShopInfoResponseVo getShopInfo(string type)
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Shop.getShopInfo";
            request.AppendField("type", type);

            string result = Send(request);

            ShopInfoResponseVo vo = new ShopInfoResponseVo();
            vo.Parse(result);
            // The requested type is copied onto the parsed reply, so callers know which shop it
            // came from.
            vo.type = type;
            return vo;
        }

        /// <summary>
        /// 刷新商店
        /// </summary>
        /// <param name="type">商店类型</param>
        /// <param name="bAuto"></param>
        public ShopInfoResponseVo refreshShop(string type, bool bAuto)
        {
            RefreshShopRequestVo refreshVo = new RefreshShopRequestVo();
            refreshVo.type = type;
            // The type and auto flag go in an encoded body rather than as form fields.
            refreshVo.auto = bAuto;

            RequestMessage request = new RequestMessage();
            request.Action = "Shop.refreshShop";
            request.Body = refreshVo.Encode();

            string result = Send(request);

            ShopInfoResponseVo vo = new ShopInfoResponseVo();
            vo.Parse(result);
            vo.type = type;
            return vo;
        }

        /// <summary>
        /// 购买商店物品
        /// </summary>
        /// <param name="type">商店类型</param>
        /// <param name="index">物品位置</param>
        public bool buyShopItem(string type, int index)
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Shop.buyShopItem";
            request.AppendField("type", type);
            request.AppendField("idx", index);

            string result = Send(request);

            BuyShopItemResponseVo vo = new BuyShopItemResponseVo();
            vo.Parse(result);
            // True only when the reply's type and idx both equal the request.
            return vo.type == type && vo.idx == index;
        }

        /// <summary>
        /// 获取旅行商人信息
        /// </summary>
        public ShopInfoResponseVo getTravelShopInfo()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Shop.getTravelShopInfo";

            string result = Send(request);

            ShopInfoResponseVo vo = new ShopInfoResponseVo();
            vo.Parse(result);
            // Travel shop replies are always tagged with the type "TRAVEL".
            vo.type = "TRAVEL";
            return vo;
        }

        /// <summary>
        /// 购买旅行商人物品
        /// </summary>
        /// <param name="type">商店类型</param>
        /// <param name="index">物品位置</param>
        public bool buyTravelShopItem(string type, int index)
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Shop.buyTravelShopItem";
            request.AppendField("type", type);
            request.AppendField("idx", index);

            string result = Send(request);

            BuyShopItemResponseVo vo = new BuyShopItemResponseVo();
            vo.Parse(result);
            // Uses the same echo check as buyShopItem.
            return vo.type == type && vo.idx == index;
        }
    }
}
