/*
 * Sends bag requests and applies their responses to the player's bag. getBagInfo and UseItem only
 * send; the results come back through handlers registered per action name. OngetBagInfo rebuilds
 * Player.BagItems from scratch, and OnUseItem passes a bag update to GameContext.UpdateBagItem.
 * RegisterHTTPParse and UnRegisterHTTPParse bind and release both handlers as a pair.
 */
using System;
using KingAssist.Config;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class BagMessage:HTTPMessage
    {
        public BagMessage(GameClient _user)
            : base(_user)
        { }

        public override void RegisterHTTPParse()
        {
            GameContext.RegisterHandler("Bag.getBagInfo", OngetBagInfo);
            GameContext.RegisterHandler("Bag.useItem", OnUseItem);
        }

        public override void UnRegisterHTTPParse()
        {
            GameContext.UnregisterHandler("Bag.getBagInfo");
            GameContext.UnregisterHandler("Bag.useItem");
        }

        public void getBagInfo()
        {
            RequestMessage requestVo=new RequestMessage();
            requestVo.Action="Bag.getBagInfo";
            Send(requestVo);
        }

        public void UseItem(ActionArgsVo request)
        {
            RequestMessage requestVo = new RequestMessage();
            requestVo.Action = "Bag.useItem";
            requestVo.Body = request.Encode();
            Send(requestVo);
        }

        private void OngetBagInfo(string result)
        {
            BagInfoResponseVo resp = new BagInfoResponseVo();
            resp.Parse(result);

            // Other code that also locks this list never sees it half rebuilt between Clear and
            // the last Add.
            lock (GameContext.Player.BagItems)
            {
                GameContext.Player.BagItems.Clear();
                foreach (object obj in resp.items)
                {
                    // Every item is wrapped and added even when no config matches; in that case
                    // this code leaves realName unset.
                    DisplayItemVo item = obj as DisplayItemVo;
                    BagItemVo bagItem = new BagItemVo(item);
                    // The item's nm value is the key used to look it up in the item config table.
                    ItemConfig itemInfo = GameContext.Config.getItemByItemID(bagItem.nm);
                    if (itemInfo != null)
                    {
                        bagItem.realName = itemInfo.showName;
                    }
                    GameContext.Player.BagItems.Add(bagItem);
                }
            }
        }

        private void OnUseItem(string result)
        {
            SCBagUpdateVo updateVo = new SCBagUpdateVo();
            updateVo.Parse(result);
            GameContext.UpdateBagItem(updateVo);
        }
    }
}
