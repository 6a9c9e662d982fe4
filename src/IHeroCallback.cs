/*
 * A callback for a selected hero and for showing a text message.
 */
using KingAssist.Game;

namespace KingAssist
{
    interface IHeroCallback
    {
        void OnHeroSelected(HeroVo hVo);
        void ShowMessage(string strInfo);
    }
}
