/*
 * Stateless static helpers. They parse reward strings of the form name=count into DisplayItemDefVo
 * items and build an item-use request. They also split a server host name into an area number and
 * a domain, and map resource, shop, activity and rogue codes to keys or display names.
 * CopyMatchingMembers copies same-named public members between objects by reflection.
 */
using System;
using System.Collections.Generic;

namespace KingAssist.Game
{
    class GameUtils
    {
        /// <summary>
        /// Parses the four slots in order and skips any that yield null. For example, ("黄金=5", "",
        /// null, "x") gives a single item. A non-numeric count in any slot throws from int.Parse
        /// and no list is returned.
        /// </summary>
        public static List<DisplayItemDefVo> ParseRewardList(string prize1, string prize2, string prize3, string prize4)
        {
            List<DisplayItemDefVo> list = new List<DisplayItemDefVo>();
            DisplayItemDefVo obj = null;
            obj = GameUtils.parseOneRewardData(prize1);
            if (obj != null)
                list.Add(obj);

            obj = GameUtils.parseOneRewardData(prize2);
            if (obj != null)
                list.Add(obj);

            obj = GameUtils.parseOneRewardData(prize3);
            if (obj != null)
                list.Add(obj);

            obj = GameUtils.parseOneRewardData(prize4);
            if (obj != null)
                list.Add(obj);

            return list;
        }


        /// <summary>
        /// Returns null for null or empty input, or when the text holds no '='.
        /// </summary>
        public static DisplayItemDefVo parseOneRewardData(string param1)
        {
            if (string.IsNullOrEmpty(param1))
            {
                return null;
            }
            DisplayItemDefVo item = null;
            string[] tmp = param1.Split('=');
            if (tmp.Length >= 2)
            {
                item = new DisplayItemDefVo();
                // With three parts, the first part is dropped: "a=精铁=30" becomes name 精铁 and num
                // 30. With four or more parts, the first two are used as they stand.
                if (tmp.Length == 3)
                {
                    tmp[0] = tmp[1];
                    tmp[1] = tmp[2];
                }
                // A hero reward carries the hero's name in place of a count, so num is fixed at 1.
                if (tmp[0] == "英雄")
                {
                    item.name = tmp[1];
                    item.num = 1;
                }
                else
                {
                    item.name = tmp[0];
                    // Throws FormatException for a non-numeric count such as "黄金=abc", and
                    // OverflowException for a value beyond int range.
                    item.num = int.Parse(tmp[1]);
                }
            }
            return item;
        }
 
         /**
         * 使用物品。
         * @param index
         * @param num
         * @param strParam
         * @return
         */
        public static ActionArgsVo createUseItemRequestVO( int index, int num, string strParam)
        {
            ActionArgsVo req = new ActionArgsVo();
			req.index = index;
			req.num = num;
			// paramList is set only when strParam is non-empty. It then holds a single-element
			// object array, and otherwise keeps its default.
			if (!string.IsNullOrEmpty(strParam))
			{
                    System.Collections.ArrayList paramList = new System.Collections.ArrayList();
                    paramList.Add(strParam);
					req.paramList = paramList.ToArray();  
			}
			return req;
        }

        public static bool IsNumeric(string value) 
        {
            // Accepts an optional sign, digits and at most one dot. A lone sign also matches, so
            // callers must still parse the result.
            return System.Text.RegularExpressions.Regex.IsMatch(value, @"^[+-]?\d*[.]?\d*$");
        }

        public static int GetServerAreaIndex(string strServer)
        {
            // Null input throws here, since IndexOf is called directly.
            int nIndex = strServer.IndexOf('.');
            // Returns 0 when there is no dot, or when the dot is at position 0 or 1, so "1.host"
            // also gives 0.
            if (nIndex <= 1)
            {
                return 0;
            }

            int nAreaId = 0;
            // Tries ever shorter suffixes of the text before the first dot and stops at the first
            // numeric one, which is the longest trailing digit run. For example, "s12.game.com"
            // tries "s12" and then "12", giving 12. "12ab.x" finds none and gives 0.
            for (int i = 0; i < nIndex; i++)
            {
                string strTmp1 = strServer.Substring(i, nIndex - i);
                bool bRet = IsNumeric(strTmp1);
                if (bRet)
                {
                    // The suffix holds no dot. TryParse leaves 0 for a lone sign or for digits
                    // that overflow int.
                    int.TryParse(strTmp1, out nAreaId);
                    break;
                }
            }

            return nAreaId;
        }

        public static string GetServerDomain(string strServer)
        {
            // Uses the same first-dot rule and guard as GetServerAreaIndex: "s12.game.com" gives
            // "game.com", and a dot at position 0 or 1 gives an empty string.
            int nIndex = strServer.IndexOf('.');
            if (nIndex <= 1)
            {
                return string.Empty;
            }

            return strServer.Substring(nIndex + 1);
        }

       public static string getMoneyPropName(string param1)
         {
             string propName = string.Empty;
             // Maps a resource display name to its money property key. "刀币" and LONGMARCH_COIN
             // share one key, and anything else, including FOOD, IRON and null, gives an empty
             // string.
             switch(param1)
             {
                 case ResourceType.SILVER:
                 propName = "silver";
                 break;
                 case ResourceType.GOLD:
                 propName = "gold";
                 break;
                 case ResourceType.EXPLOIT:
                 propName = "exploit";
                 break;
                 case ResourceType.XIYU_COIN:
                 propName = "xiyu_coin";
                 break;
                 case ResourceType.ARENA_COIN:
                 propName = "jingji_coin";
                 break;
                 case "刀币":
                 case ResourceType.LONGMARCH_COIN:
                 propName = "xiyudaobi_coin";
                 break;
                 case ResourceType.CSKING_COIN:
                 propName = "king_coin";
                 break;
                 default:
                 break;
             }
             return propName;
         }

         public static string GetShopName(string type)
         {
             string strShopName = string.Empty;

             // Turns a ShopTypeEnum code into its display name; any other code, or null, gives an
             // empty string.
             switch (type)
             {
                 case ShopTypeEnum.BLACK:
                     strShopName = "黑市";
                     break;
                 case ShopTypeEnum.EXPLOIT:
                     strShopName = "都尉府";
                     break;
                 case ShopTypeEnum.VALUABLE:
                     strShopName = "珍宝阁";
                     break;
                 case ShopTypeEnum.GOODS:
                     strShopName = "杂货铺";
                     break;
                 case ShopTypeEnum.ARMAMENT:
                     strShopName = "军械铺";
                     break;
                 case ShopTypeEnum.CORPS:
                     strShopName = "势力商店";
                     break;
                 case ShopTypeEnum.LONGMARCH:
                     strShopName = "西域商店";
                     break;
                 case ShopTypeEnum.CSKING:
                     strShopName = "王者商店";
                     break;
                 case ShopTypeEnum.ARENA:
                     strShopName = "竞技商店";
                     break;
                 case ShopTypeEnum.TRAVEL:
                     strShopName = "周游天下商店";
                     break;
             }

             return strShopName;
         }

         public static string GetActivityTypeName(string type)
         {
             string strName = string.Empty;

             // Activity codes are plain literals, separate from ShopTypeEnum, even where the text
             // is the same, as with "ARENA". An unmatched code gives an empty string.
             switch (type)
             {
                 case "ARENA":
                     strName = "天下比武";
                     break;
                 case "ELITE":
                     strName = "讨伐群雄";
                     break;
                 case "LONG_MARCH":
                     strName = "西域远征";
                     break;
                 case "OPEN_CITY":
                     strName = "开城";
                     break;
                 case "PATROL_NPC":
                     strName = "民生事件";
                     break;
                 case "TRAIN_MILITIA":
                     strName = "训练城防兵";
                     break;
                 case "TRIALS":
                     strName = "英雄试炼";
                     break;
                 case "VISIT_HERO":
                     strName = "切磋英雄";
                     break;
                 case "CITY_ROGUE":
                     strName = "剿匪";
                     break;
             }

             return strName;
         }

         public static string GetRogueTypeName(string strMode)
         {
             // Anything other than the two RogueTypeEnum codes, including null, gives an empty
             // string.
             if (strMode == RogueTypeEnum.NORMAL)
             {
                 return EliteDifficultEnum.NORMAL;
             }
             else if (strMode == RogueTypeEnum.ELITE)   
             {
                 return EliteDifficultEnum.DIFFICULT;
             }
             else
             {
                 return "";
             }
         }

         /// <summary>
         /// Returns the number of members copied, or 0 when either object is null.
         /// </summary>
         public static int CopyMatchingMembers(object srcObj, object destObj)
         {
             if (srcObj == null || destObj == null)
             {
                 return 0;
             }

             int nCopyAttrSum = 0;
             Type srcType = srcObj.GetType();
             // GetFields and GetProperties without flags return public members only. Private state
             // is never copied.
             System.Reflection.FieldInfo[] srcFields = srcType.GetFields();
             Type destType = destObj.GetType();
             foreach (System.Reflection.FieldInfo fieldInfo in srcFields)
             {
                 try
                 {
                     // A destination field with the same name is preferred, and a property of that
                     // name is tried only when no such field exists.
                     System.Reflection.FieldInfo pFieldInfo = destType.GetField(fieldInfo.Name);
                     if (pFieldInfo != null)
                     {
                         // Types are matched only by their short name, ignoring case, so different
                         // generic types that share a name such as List`1 also pass. In that case
                         // SetValue throws, the catch skips the member and it is not counted.
                         if (string.Compare(fieldInfo.FieldType.Name, pFieldInfo.FieldType.Name, true) == 0)
                         {
                             pFieldInfo.SetValue(destObj, fieldInfo.GetValue(srcObj));
                             nCopyAttrSum++;
                         }
                     }
                     else
                     {
                         System.Reflection.PropertyInfo pPropertyInfo = destType.GetProperty(fieldInfo.Name);
                         if (pPropertyInfo != null && string.Compare(fieldInfo.FieldType.Name, pPropertyInfo.PropertyType.Name, true) == 0)
                         {
                             pPropertyInfo.SetValue(destObj, fieldInfo.GetValue(srcObj), null);
                             nCopyAttrSum++;
                         }
                     }
                 }
                 catch (System.Exception)
                 {
                 }
             }

             // Source properties go through the same field-then-property lookup. An indexed or
             // write-only source property throws on GetValue and is skipped.
             System.Reflection.PropertyInfo[] srcProperties = srcType.GetProperties();
             foreach (System.Reflection.PropertyInfo fieldInfo in srcProperties)
             {
                 try
                 {
                     System.Reflection.FieldInfo pFieldInfo = destType.GetField(fieldInfo.Name);
                     if (pFieldInfo != null)
                     {
                         if (string.Compare(fieldInfo.PropertyType.Name, pFieldInfo.FieldType.Name, true) == 0)
                         {
                             pFieldInfo.SetValue(destObj, fieldInfo.GetValue(srcObj, null));
                             nCopyAttrSum++;
                         }
                     }
                     else
                     {
                         System.Reflection.PropertyInfo pPropertyInfo = destType.GetProperty(fieldInfo.Name);
                         if (pPropertyInfo != null && string.Compare(fieldInfo.PropertyType.Name, pPropertyInfo.PropertyType.Name, true) == 0)
                         {
                             pPropertyInfo.SetValue(destObj, fieldInfo.GetValue(srcObj, null), null);
                             nCopyAttrSum++;
                         }
                     }
                 }
                 catch (System.Exception)
                 {
                 }
             }

             return nCopyAttrSum;
         }
   
    }
}
