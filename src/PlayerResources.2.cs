/*
 * Copies server-sent property values onto same-named public fields by reflection and reports how
 * integer resources changed. Load walks every public field and finds the first pvs entry whose p
 * equals the field name. It sets String, Int32 or UInt32 fields from that entry's v, and an empty
 * value becomes zero. When an Int32 field changes, Load reads the static string of the same-named
 * ResourceType field as a label and appends a signed delta to strTips, separated by commas.
 */
using System;
using System.Reflection;

namespace KingAssist
{
	internal class PlayerResources
	{
		public void Load(KingAssist.Game.PlayerPropertiesResponseVo playerResponseVO, out string strTips)
		{
			strTips = string.Empty;
			Type type = base.GetType();
			foreach (FieldInfo fieldInfo in type.GetFields())
			{
				string value = string.Empty;
				// Fields with no matching pvs entry keep their previous value and add nothing to
				// strTips.
				foreach (object obj in playerResponseVO.pvs)
				{
					KingAssist.Game.PropertyDefVo propertyDefVo = obj as KingAssist.Game.PropertyDefVo;
					if (propertyDefVo.p == fieldInfo.Name)
					{
						value = propertyDefVo.v;
						string name;
						if ((name = fieldInfo.FieldType.Name) != null)
						{
							if (!(name == "String"))
							{
								if (!(name == "Int32"))
								{
									if (name == "UInt32")
									{
										if (string.IsNullOrEmpty(value))
										{
											fieldInfo.SetValue(this, 0);
										}
										else
										{
											fieldInfo.SetValue(this, uint.Parse(value));
										}
									}
								}
								else if (string.IsNullOrEmpty(value))
								{
									fieldInfo.SetValue(this, 0);
								}
								else
								{
									// The old value is read before overwriting so the change can
									// be reported. Example: GOLD was 100 and v is "130", so
									// strTips gains the GOLD label followed by " + 30"; going from
									// 130 to 100 gives " - 30".
									int num = (int)fieldInfo.GetValue(this);
									// int.Parse throws on non-numeric text, which ends the whole
									// Load at that field.
									int num2 = int.Parse(value);
									fieldInfo.SetValue(this, num2);
									if (num != num2)
									{
										Type type2 = typeof(KingAssist.Game.ResourceType);
										FieldInfo[] fields2 = type2.GetFields();
										for (int j = 0; j < fields2.Length; j++)
										{
											FieldInfo fieldInfo2 = fields2[j];
											if (fieldInfo2.Name == fieldInfo.Name)
											{
												string text = fieldInfo2.GetValue(null) as string;
												if (!string.IsNullOrEmpty(strTips))
												{
													strTips += ", ";
												}
												if (num2 > num)
												{
													strTips += string.Format("{0} + {1}", text, num2 - num);
												}
												else
												{
													strTips += string.Format("{0} - {1}", text, num - num2);
												}
												break;
											}
										}
									}
								}
							}
							else
							{
								fieldInfo.SetValue(this, value);
							}
						}
						// Only the first matching pvs entry is used for each field.
						break;
					}
				}
			}
		}

		public int EXP;

		public int LEVEL_UP_EXP;

		public int LEVEL;

		public int VIP_LEVEL;

		public int GOLD;

		public int SILVER;

		public int FOOD;

		public int EXPLOIT;

		public int ARENA_COIN;

		public int XIYU_COIN;

		public int MAX_FOOD;

		public int MAX_SILVER;

		public int MAX_IRON;

		public string CORPS_NAME;

		public int IRON;

		public int ICON;

		public int LONGMARCH_COIN;

		public int CSKING_COIN;
	}
}
