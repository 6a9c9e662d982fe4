/*
 * Receives city pointer and focus changes, and requests to add a personal war on an attack or
 * defend side.
 */
using KingAssist.Game;

namespace KingAssist
{
    interface ICityMenu
    {
        void OnCityEnter(CityInfo ctInfo);
        void OnCityLeave(CityInfo ctInfo);
        void OnCityFocus(CityInfo ctInfo);
        void OnCityUnfocus(CityInfo ctInfo);

        void OnClickAddPersonalWar(CityInfo ctInfo, PersonalWarSide action);
    }
}
