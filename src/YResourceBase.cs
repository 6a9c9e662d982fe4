/*
 * Player resource totals held as public fields whose names match server property keys. Load walks
 * this class's public fields by reflection and takes the first pvs entry whose p equals the field
 * name. It writes that entry's string value v, converted by the field's type. When an Int32 field
 * changes, Load reads the static string of the same-named ResourceType field as a display name. It
 * then adds "name + diff" or "name - diff" to strTips, separated by commas.
 */
using System;
using KingAssist.FrameWork;
using KingAssist.Game;


namespace KingAssist
{
    class YResourceBase
    {
        /// <summary>
        /// Field names double as lookup keys in Load, so renaming a field stops it from being
        /// loaded.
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

        public void Load(PlayerPropertiesResponseVo playerResponseVO, out string strTips)
        {
            // Stays empty unless some Int32 field changes and ResourceType has a field of the same
            // name.
            strTips = string.Empty;

            System.Type t = this.GetType();
            System.Reflection.FieldInfo[] fieldInfoArray = t.GetFields();

            foreach (System.Reflection.FieldInfo field in fieldInfoArray)
            {
                string data = string.Empty;
                // With no pvs, every field keeps its current value and strTips stays empty.
                if (playerResponseVO.pvs == null)
                    continue;

                foreach (object obj in playerResponseVO.pvs)
                {
                    PropertyDefVo propertyDefVo = obj as PropertyDefVo;
                    if (propertyDefVo.p == field.Name)
                    {
                        data = propertyDefVo.v;

                        // Only String, Int32 and UInt32 fields are converted; a field of any other
                        // type keeps its value.
                        switch (field.FieldType.Name)
                        { 
                            case "String":
                                field.SetValue(this, data);
                                break;

                            case "Int32":
                                if (!string.IsNullOrEmpty(data))
                                {
                                    // Example: old GOLD 100 and new 130 append "<name> + 30"; a
                                    // new value of 90 would append "<name> - 10".
                                    int oldValue = (int)field.GetValue(this);
                                    // int.Parse throws on text that is not a number, and that
                                    // exception leaves Load.
                                    int newValue = int.Parse(data);
                                    field.SetValue(this, newValue);

                                    // 如果不相等
                                    if (oldValue != newValue)
                                    {
                                        System.Type result = typeof(ResourceType);
                                        System.Reflection.FieldInfo[] fields = result.GetFields();
                                        foreach (System.Reflection.FieldInfo t1 in fields)
                                        {
                                            if (t1.Name == field.Name)
                                            {
                                                // The display name is the value of the static
                                                // ResourceType field, not the field's name.
                                                string strName = t1.GetValue(null) as string;

                                                if (!string.IsNullOrEmpty(strTips))
                                                    strTips += ", ";

                                                if (newValue > oldValue)
                                                    strTips += string.Format("{0} + {1}", strName, newValue - oldValue);
                                                else
                                                    strTips += string.Format("{0} - {1}", strName, oldValue - newValue);

                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // An empty value resets the field to 0 and adds no tip.
                                    field.SetValue(this, 0);
                                }
                                break;

                            case "UInt32":
                                if (!string.IsNullOrEmpty(data))
                                {
                                    field.SetValue(this, uint.Parse(data));
                                }
                                else
                                {
                                    field.SetValue(this, 0);
                                }
                                break;
                        }
                        // Stops at the first matching property, so any later entries with the same
                        // key are ignored.
                        break;
                    }
                }
            }
        }
    }
}
