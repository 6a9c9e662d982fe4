/*
 * Trials status from the server, with remaining counts and bought counts keyed by type.
 */
using System.Collections.Generic;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class TrialsInfoResponseVo : JsonModel
    {
        /// <summary>
        /// The stored value must be a numeric string. A missing dictionary or key returns 0, so 0
        /// also stands for an unknown type.
        /// </summary>
        public int GetLeftTimes(string enumType)
        {
            if (this.times != null)
            {
                if (this.times.ContainsKey(enumType))
                {
                    return int.Parse(this.times[enumType] as string);
                }
            }
            return 0;
        }

        /// <summary>
        /// Same lookup as GetLeftTimes, but over buyTimes.
        /// </summary>
        public int GetBuyTimes(string enumType)
        {
            if (this.buyTimes != null)
            {
                if (this.buyTimes.ContainsKey(enumType))
                {
                    return int.Parse(this.buyTimes[enumType] as string);
                }
            }
            return 0;
        }

        public int secs;

        public Dictionary<string, object> times;

        public int weekday;

        public Dictionary<string, object> buyTimes;
    }
}
