/*
 * Sends the travel-board requests to the game server. Each method builds a RequestMessage with a
 * Travel.* action, sends it through the inherited Send, and then either parses the reply into a
 * response object or reports only whether the reply was okay. The class keeps no state beyond the
 * user given to the base class. The step-based calls (viewStep, attack, arriveStep) pass the board
 * step as the only parameter, named "step".
 */
using System;
using System.Windows.Forms;
using KingAssist.FrameWork;
using CommonAPI;
namespace KingAssist.Game
{
    class TravelMessage : HTTPMessage
    {
        public TravelMessage(GameClient user)
            : base(user)
        {
        }

        /// <summary>
        /// Sends Travel.getStatus with no parameters and gives the whole reply string to
        /// TravelStatusResponseVo.Parse, so the result holds whatever that parser reads.
        /// </summary>
        public TravelStatusResponseVo getStatus()
        {
            RequestMessage req = new RequestMessage();
            req.Action = "Travel.getStatus";
            String s = Send(req);
            TravelStatusResponseVo vo = new TravelStatusResponseVo();
            vo.Parse(s);
            return vo;
        }

        public DiceBoardVo getMapInfo()
        {
            RequestMessage req = new RequestMessage();
            req.Action = "Travel.getMapInfo";
            String s = Send(req);
            DiceBoardVo vo = new DiceBoardVo();
            vo.Parse(s);
            return vo;
        }

        /// <summary>
        /// Sends Travel.dice and returns the reply parsed as a TravelDiceResponseVo; nothing is
        /// checked before parsing.
        /// </summary>
        public TravelDiceResponseVo dice()
        {
            RequestMessage req = new RequestMessage();
            req.Action = "Travel.dice";
            String s = Send(req);
            TravelDiceResponseVo vo = new TravelDiceResponseVo();
            vo.Parse(s);
            return vo;
        }
        public TravelStepResponseVo viewStep(int nStep)
        {
            RequestMessage req = new RequestMessage();
            req.AppendParam("step", nStep);
            req.Action = "Travel.viewStep";
            String s = Send(req);
            TravelStepResponseVo vo = new TravelStepResponseVo();
            vo.Parse(s);
            return vo;
        }
        /// <summary>
        /// Uses the same "step" parameter as viewStep, but parses the reply as a fight result.
        /// </summary>
        public FightResponseVo attack(int nStep)
        {
            RequestMessage req = new RequestMessage();
            req.AppendParam("step", nStep);
            req.Action = "Travel.attack";
            String s = Send(req);
            FightResponseVo vo = new FightResponseVo();
            vo.Parse(s);
            return vo;
        }
        /// <summary>
        /// Returns only whether ResponseHelper.IsOkay accepts the reply; any other content of the
        /// reply is discarded.
        /// </summary>
        public bool escape()
        {
            RequestMessage req = new RequestMessage();
            req.Action = "Travel.escape";
            String s = Send(req);
            return ResponseHelper.IsOkay(s);
        }
        /// <summary>
        /// Works like escape: no parameters, and the result is just the okay check of the reply.
        /// </summary>
        public bool richMan()
        {
            RequestMessage req = new RequestMessage();
            req.Action = "Travel.richMan";
            String s = Send(req);
            return ResponseHelper.IsOkay(s);
        }
        public TravelStepResponseVo arriveStep(int nStep)
        {
            RequestMessage req = new RequestMessage();
            req.AppendParam("step", nStep);
            req.Action = "Travel.arriveStep";
            String s = Send(req);
            TravelStepResponseVo vo = new TravelStepResponseVo();
            vo.Parse(s);
            return vo;
        }
    }
}
