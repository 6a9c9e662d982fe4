/*
 * Holds dice-board state parsed from JSON, and maps a step number to the event tag stored in
 * simpleMap and from there to a display name. simpleMap is filled as a Dictionary<string, object>
 * keyed by step numbers written as strings, with raw token strings as values.
 */
using System;
using System.Collections.Generic;
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 DiceBoardVo
///<para>
/// avaBuyDice {int};
///</para>
///<para>
/// chipsNum {int};
///</para>
///<para>
/// currStep {int};
///</para>
///<para>
/// diceNum {int};
///</para>
///<para>
/// nextDicePrice {int};
///</para>
///<para>
/// playerLevel {int};
///</para>
///<para>
/// remainSteps {int};
///</para>
///<para>
/// simpleMap {Dictionary 类型, 内含对象类型为 :Object};
///</para>
///<para>
/// total {int};
///</para>
///</summary>
    class DiceBoardVo : JsonModel
    {
        public int avaBuyDice;
        public int chipsNum;
        public int currStep;
        public int diceNum;
        public int nextDicePrice;
        public int playerLevel;
        public int remainSteps;
        public Dictionary<string, object> simpleMap;
        public int total;

        public DiceBoardVo()
            : base()
        {
        }
        public string GetStepKey(int nStep)
        {
            // An unparsed or empty map gives an empty key, which GetEventName turns into an empty
            // name.
            if (simpleMap == null || simpleMap.Count == 0) { return ""; }
            // A step past the end wraps only once: with 20 entries step 23 reads key "3", while
            // step 45 becomes 25 and is looked up as it is.
            if (nStep >= simpleMap.Count) nStep -= simpleMap.Count;
            if (simpleMap.ContainsKey(nStep.ToString()) == true)
            {
                // The as cast gives null when the value is not a string, such as a nested map.
                return simpleMap[nStep.ToString()] as string;
            }
            return "";
        }

        public string GetEventName(int nStep)
        {
            string type = GetStepKey(nStep);
            string nm = "";
            // Unknown tags and the empty key match no case and give an empty name.
            switch (type)
            {
                case "BAOXIANG":
                    nm = "宝箱";
                    break;
                case "FANPAI":
                    nm = "翻牌抽奖";
                    break;
                case "KONG":
                    nm = "空";
                    break;
                case "SHANGDIAN":
                    nm = "商店";
                    break;
                case "ZHANDOU":
                    nm = "战斗";
                    break;
            }
            return nm;
        }
    }
}
