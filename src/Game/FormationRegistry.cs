/*
 * Keeps formations keyed by their name. SaveFormation adds a new entry, or for an existing name
 * copies the chief and slots into the stored Formation object, so code already holding that object
 * sees the change. Add, save and remove lock the dictionary, and GetFormation returns null for an
 * unknown name.
 */
using System.Collections.Generic;

namespace KingAssist.Game
{
    class FormationRegistry
    {
        public Dictionary<string, Formation> ZhengxingListDict;

        public FormationRegistry()
        {
            ZhengxingListDict = new Dictionary<string, Formation>();
        }

        public Formation GetFormation(string name)
        {
            if (!ZhengxingListDict.ContainsKey(name))
            {
                return null;
            }
            return ZhengxingListDict[name];
        }

        public void SaveFormation(Formation zhenInfo)
        {
            lock (ZhengxingListDict)
            {
                if (!ZhengxingListDict.ContainsKey(zhenInfo.name))
                {
                    ZhengxingListDict.Add(zhenInfo.name, zhenInfo);
                }
                else
                {
                    UpdateZhenxingInfo(zhenInfo);
                }
            }
        }

        public void UpdateZhenxingInfo(Formation zhenInfo)
        {
            if (ZhengxingListDict.ContainsKey(zhenInfo.name))
            {
                // The stored instance is changed in place rather than replaced, and an unknown
                // name is ignored.
                ZhengxingListDict[zhenInfo.name].chief = zhenInfo.chief;
                // The list is cleared before AddRange so the slots are replaced, not appended.
                if (!ReferenceEquals(ZhengxingListDict[zhenInfo.name], zhenInfo))
                {
                    ZhengxingListDict[zhenInfo.name].PosVoList.Clear();
                    ZhengxingListDict[zhenInfo.name].PosVoList.AddRange(zhenInfo.PosVoList);
                }
            }
        }

        public void RemoveFormation(string name)
        {
            lock (ZhengxingListDict)
            {
                if (ZhengxingListDict.ContainsKey(name))
                {
                    ZhengxingListDict.Remove(name);
                }
            }
        }

        public void RemoveAllZhenxingInfo()
        {
            lock (ZhengxingListDict)
            {
                ZhengxingListDict.Clear();
            }
        }
    }
}
