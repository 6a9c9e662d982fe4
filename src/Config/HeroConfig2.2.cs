/*
 * Holds one hero's static configuration: identity, army category with separate type flags,
 * movement, star, and five numbered Charm, Strength and intl values. DuplicateTeamManager fetches
 * one for each owned hero and passes it, with a duplicate's army requirement, to
 * HeroFilterFuc.IsRightHero.
 */
namespace KingAssist.Config
{
    class HeroConfig
    {
        public string nameId;
        public string sex;
        public string color;          // 名字颜色
        public int qualityIndex;        // 英雄品质
        public string skillName;        // 技能名字
        public int level;                       // 初始等级
        public bool isToRight;           // is fighter to right alert
        // 人物类型:
        public string armyCategory;      // 英雄类型 (步兵,枪兵,骑兵,弓兵,炮兵)
        public bool isRemoteType;       // 远程弓兵,炮兵
        public bool isRiderType;         // 骑兵
        public bool isShieldType;       // 步兵,枪兵(拿防卫武器威力发挥幅度大些)
        public bool isArmorType;       // 骑兵(拿防具武器威力发挥幅度大些)
        public bool isMachineType;      // 机械属性兵种
        public int moveValue;     // 移动值
        public string heroSpectrum;    // 英雄属性
        public int star;             // 几星英雄
        public bool hasFlag;         // 是否带旗子(限制刺杀)
        public string godWeaponId;   // 部将专属武器id,默认标签名(如 godWeaponId_21121301）
        public bool isRare;          // 稀有

        /// <summary>
        /// Each attribute has five numbered fields that are independent values in this record.
        /// </summary>
        public int Charm1;
        public int Charm2;
        public int Charm3;
        public int Charm4;
        public int Charm5;
        public int Strength1;
        public int Strength2;
        public int Strength3;
        public int Strength4;
        public int Strength5;
        public int intl1;
        public int intl2;
        public int intl3;
        public int intl4;
        public int intl5;
        public string heroType;       // used for prof filter
        public string location;               // 所在位置id,战盟攻打城池有 1-9 的区域;  防守火烛之地有 1-25 的区域
    }
}
