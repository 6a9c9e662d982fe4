/*
 * Plain data record for one task configuration entry. It carries an id, name, type fields, a
 * preceding task id, three parameters, sort order, display texts, an icon and four prizes.
 */
namespace KingAssist.Config
{
    using FrameWork;

    /// <summary>
    /// 任务配置
    /// </summary>
    class PlayerTaskConfig
    {
        public int id;

        public string name;

        public string type;

        public string category;

        public string mainType;

        public int preTaskId;

        public string param1;

        public string param2;

        public string param3;

        public int sortId;

        public string tips;

        public string label;

        public string guideTips;

        public string icon;

        public string prize1;

        public string prize2;

        public string prize3;

        public string prize4;
    }
}
