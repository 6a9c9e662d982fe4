/*
 * Holds one row of the building level table that ProduceLevelConfigReader.Parse fills, one integer
 * per field in the order the binary data is read.
 */
using System.Windows.Forms;

namespace KingAssist.Config
{
    class ProduceLevelConfig2
    {
        /// <summary>
        /// 建筑等级
        /// </summary>
        public int level;
        /// <summary>
        /// 角色进阶等级
        /// </summary>
        public int playLevel;
        /// <summary>
        /// 银两
        /// </summary>
        public int costSilver;
        /// <summary>
        /// 精铁
        /// </summary>
        public int costIron;
        /// <summary>
        /// 升级用时
        /// </summary>
        public int upTime;
        /// <summary>
        /// 生产速度
        /// </summary>
        public int produceSpeed;
        /// <summary>
        /// 生产时间
        /// </summary>
        public int produceTime;
        /// <summary>
        /// source is the eighth and last integer Parse reads for each record.
        /// </summary>
        public int source;
    }
}
