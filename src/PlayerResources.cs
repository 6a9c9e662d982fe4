/*
 * Holds the player's resource counters and refreshes them by reflection. Load matches each public
 * field by name against the p keys in a properties response and parses the matching v string into
 * the field's type. When an Int32 field changes, the same-named constant in ResourceType supplies
 * a display name, and a signed delta fragment is appended to a comma-separated tips string.
 */
using System;
using KingAssist.Game;
using KingAssist.Config;
using System.Reflection;

namespace KingAssist
{
    class PlayerResources
    {
        /// <summary>
        /// Field names must equal the server's property keys exactly, because Load matches on
        /// FieldInfo.Name. Renaming a field stops it from being updated.
        /// </summary>
        public int EXP = 0;
        public int LEVEL_UP_EXP = 0;
        public int LEVEL = 0;
        public int VIP_LEVEL = 0;
        public int GOLD = 0;
        public int SILVER = 0;
        public int FOOD = 0;
        public int EXPLOIT = 0;
        public int ARENA_COIN = 0;
        public int XIYU_COIN = 0;
        public int MAX_FOOD = 0;
        public int MAX_SILVER = 0;
        public int MAX_IRON = 0;
        public string CORPS_NAME;
        public int IRON = 0;
        public int ICON = 0;
        public int LONGMARCH_COIN = 0;
        public int CSKING_COIN = 0;

        /// <summary>
        /// Fields without a matching entry keep their previous value. If pvs is null, nothing
        /// changes and strTips stays empty.
        /// </summary>
        public void Load(PlayerPropertiesResponseVo playerResponseVO, out string strTips)
        {
            strTips = string.Empty;
            Type t = GetType();

            // GetFields returns only public fields, so a field made private would be skipped.
            FieldInfo[] fieldInfos = t.GetFields();
            foreach (FieldInfo fieldInfo in fieldInfos)
            {
                string value = string.Empty;

                //查找PropertyDefi如果匹配，则更新
                if (playerResponseVO.pvs != null)
                {
                    foreach (var item in playerResponseVO.pvs)
                    {
                        PropertyDefVo itemVo = item as PropertyDefVo;
                        if (itemVo.p == fieldInfo.Name)
                        {
                            value = itemVo.v;
                            // The switch uses the simple type name, so only string, int and uint
                            // fields are updated. Fields of any other type are matched but left
                            // unchanged.
                            switch (fieldInfo.FieldType.Name)
                            {
                                case "String":
                                    {
                                        fieldInfo.SetValue(this, value);
                                    }
                                    break;
                                case "Int32":
                                    {
                                        // An empty value resets the field to 0 without adding a
                                        // tip.
                                        if (string.IsNullOrEmpty(value))
                                        {
                                            fieldInfo.SetValue(this, 0);
                                            break;
                                        }
                                        int oldValue = (int)fieldInfo.GetValue(this);
                                        // int.Parse throws on non-numeric text. The exception
                                        // leaves Load, and fields not yet visited keep their old
                                        // values.
                                        int newValue = int.Parse(value);
                                        fieldInfo.SetValue(this, newValue);
                                        if (oldValue != newValue)
                                        {
                                            // Only fields that have a same-named constant in
                                            // ResourceType produce a tip. Example: GOLD going from
                                            // 100 to 150 appends the constant's text followed by "
                                            // + 50", preceded by ", " if earlier tips exist.
                                            Type myResourceType = typeof(ResourceType);
                                            FieldInfo[] resourceFields = myResourceType.GetFields();
                                            foreach (FieldInfo rf in resourceFields)
                                            {
                                                if (rf.Name == fieldInfo.Name)
                                                {
                                                    string resourceName = rf.GetValue(null) as string;
                                                    if (!string.IsNullOrEmpty(strTips))
                                                    {
                                                        strTips += ", ";
                                                    }

                                                    if (newValue > oldValue)
                                                    {
                                                        strTips += string.Format("{0} + {1}", resourceName, newValue - oldValue);
                                                    }
                                                    else
                                                    {
                                                        strTips += string.Format("{0} - {1}", resourceName, oldValue - newValue);
                                                    }

                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    break;
                                case "UInt32":
                                    {
                                        if (string.IsNullOrEmpty(value))
                                        {
                                            fieldInfo.SetValue(this, 0);
                                            break;
                                        }
                                        fieldInfo.SetValue(this, UInt32.Parse(value));
                                    }
                                    break;
                                default:
                                    break;
                            }
                            // The first matching entry wins, and later duplicates of the same key
                            // are ignored.
                            break;
                        }
                    }
                }
            }
        }
    }
}
