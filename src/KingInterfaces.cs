/*
 * Declares shared enums and callback interfaces used across the UI and the scheduled actions.
 * These cover target and war-action kinds, listeners for city, hero-selection and dialog events,
 * the lifecycle a sub-page implements, and the team states that TeamDuplicateAction moves through.
 */
using KingAssist.Game;
using KingAssist;

namespace KingAssist
{
    enum TargetClass
    {
        City = 0,
        Corp,
        NPC,
        Arround,
        MarchWithMe,
    }
    /// <summary>
    /// Both values are explicit, so OnClickAddPersonalWar sends Attack as 0 and Defend as 1.
    /// </summary>
    enum WarAction
    {
        Attack = 0,
        Defend = 1,
    }
    interface ICityInteraction
    {
        void OnCityEntered(CityInfo ctInfo);
        void OnCityHovered(CityInfo ctInfo);
        void OnCityLeft(CityInfo ctInfo);
        void OnCitySelected(CityInfo ctInfo);
        void OnClickAddPersonalWar(CityInfo ctInfo, WarAction action);
    }

    //过滤武将
    interface IHeroSelectionListener
    {
        void OnHeroSelected(HeroInfo hVo);
        void OnInfoReceived(string strInfo);
    }

    //布阵ParentUI
    interface IBuzhenParentUIInterface
    {
        void OnDlgClosed();
    }

    //窗口
    interface ISubPage
    {
        void SetUser(GameClient _user);
        void LoadFromXml(System.Xml.XmlDocument xmlDoc);
        void OnExit();
        void OnPageEnter();
        void OnPageLeave();
        void SetActive(bool bDo);
        bool CanExit();
        void LoadUISetting();

    }

    /// <summary>
    /// ActionStatus is the only public type here. The others are internal to the assembly.
    /// </summary>
    public enum ActionStatus
    {
        Ready = 0,
        Doing = 1,
        Paused = 2,
        Finished = 3,
        Idle = 0, // 暂停后空闲，与 Ready 相同
    }

    //组队竞技
    enum TeamStatus
    {
        Nomal = 0,
        Joined = 1,
        Created = 2,
        Fighting = 3,
    }

    interface ICloudSettingDlg
    {
        void ShowUpdatingStatus(string msg);
    }

    interface IShilianCampUI
    {
        void OnLowDifficultLevel(string shilianName);
    }

    /// <summary>
    /// The values do not follow the declaration order: IsCorpVIP is listed first but has the
    /// highest value, 3.
    /// </summary>
    enum PlayerRank
    {
        IsCorpVIP = 3,
        None = 0,
        Normal = 1,
        Vip = 2,
    }
}
