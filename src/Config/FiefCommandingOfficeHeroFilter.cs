/*
 * The part of the fief office row that needs the hub: whether a hero of the player meets the
 * office's requirement, judged on the hero's config by HeroFilterFuc (an empty requirement takes
 * every hero). It builds with GameClient.
 */
using KingAssist.Game;

namespace KingAssist.Config
{
    partial class FiefCommandingOfficeConfig
    {
        public bool IsRightHero(GameClient user, HeroInfo hero)
        {
            return HeroFilterFuc.IsRightHero(requirement, user.Config.getHero(hero.nm));
        }
    }
}
