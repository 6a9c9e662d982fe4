/*
 * Builds random nicknames by joining a prefix, a first part and a last part, each drawn from its
 * own config list and weighted by each entry's rate. The constructor sums the rates of all three
 * lists once. GenerateName draws a number below each total and walks that list to find the entry
 * whose band contains the number. The totals are computed only in the constructor.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Config
{
    class RandomNameGenerator
    {
        private ConfigManager m_confManager = null;

        /// <summary>
        /// Rate totals for each list; all three stay 0 if any list was missing when the object was
        /// built.
        /// </summary>
        private Int32 prefixRate = 0;
        private Int32 firstRate = 0;
        private Int32 lastRate = 0;
        
        public RandomNameGenerator(ConfigManager _confManager)
        {
            this.m_confManager = _confManager;
            countTotalRate();
        }

        private void countTotalRate()
        {
            Array prefixList = m_confManager.GetConfigList("PlayerRandomNamePrefix");
            Array firstList = m_confManager.GetConfigList("PlayerRandomNameFirst");
            Array lastList = m_confManager.GetConfigList("PlayerRandomNameLast");

            // If any of the lists is missing, all three totals keep their initial value of 0.
            if (prefixList == null || firstList == null || lastList == null)
                return;

            prefixRate = 0;
            foreach(Object obj in prefixList)
            {
                PlayerRandomNamePrefix prefix = obj as PlayerRandomNamePrefix;
                prefixRate += prefix.rate;
            }
            firstRate = 0;
            foreach (Object obj in firstList)
            {
                PlayerRandomNameFirst first = obj as PlayerRandomNameFirst;
                firstRate += first.rate;
            }
            lastRate = 0;
            foreach (Object obj in lastList)
            {
                PlayerRandomNameLast last = obj as PlayerRandomNameLast;
                lastRate += last.rate;
            }
        }

        /// <summary>
        /// One Random is shared by all instances, so names made in quick succession do not come
        /// from identically seeded generators.
        /// </summary>
        private static Random myRandom = new Random();
        public string GenerateName()
        {
            Array prefixList = m_confManager.GetConfigList("PlayerRandomNamePrefix");
            Array firstList = m_confManager.GetConfigList("PlayerRandomNameFirst");
            Array lastList = m_confManager.GetConfigList("PlayerRandomNameLast");

            if (prefixList == null || firstList == null || lastList == null)
                return "";

            string prefixTemp = "";
            string firstTemp = "";
            string lastTemp = "";

            // Weighted pick: temp lies in [0, prefixRate). The loop walks from the last entry
            // down, lowering nextTemp by each rate until temp falls inside an entry's band. With
            // rates [3, 1] (total 4), temp 3 picks the second entry and temps 0–2 pick the first.
            // A total of 0 gives temp 0, so the last entry is picked whenever the list is not
            // empty.
            Int32 temp = myRandom.Next(prefixRate);
            Int32 nextTemp = prefixRate;
            for(var i = prefixList.Length - 1; i >= 0; i-- ){
                PlayerRandomNamePrefix prefix = prefixList.GetValue(i) as PlayerRandomNamePrefix;
                nextTemp -= prefix.rate;
                if(temp >= nextTemp)
                {
                    prefixTemp = prefix.name;
                    break;
                }
            }

            // The same banded draw, applied to the first-name list.
            temp = myRandom.Next(firstRate);
            nextTemp = firstRate;
            for (var i = firstList.Length - 1; i >= 0; i--)
            {
                PlayerRandomNameFirst first = firstList.GetValue(i) as PlayerRandomNameFirst;
                nextTemp -= first.rate;
                if (temp >= nextTemp)
                {
                    firstTemp = first.name;
                    break;
                }
            }

            // The same banded draw, applied to the last-name list.
            temp = myRandom.Next(lastRate);
            nextTemp = lastRate;
            for (var i = lastList.Length - 1; i >= 0; i--)
            {
                PlayerRandomNameLast last = lastList.GetValue(i) as PlayerRandomNameLast;
                nextTemp -= last.rate;
                if (temp >= nextTemp)
                {
                    lastTemp = last.name;
                    break;
                }
            }
            
            // A part whose list is empty contributes nothing to the result.
            return prefixTemp + firstTemp + lastTemp;
        }
    }
}
