/*
 * Operations on one city, each given that city's CityInfo; adding a personal war also chooses
 * Attack or Defend.
 */
namespace KingAssist {
	enum WarAction {
		Attack, Defend
	}

	interface ICityActions {
		void Reinforce(CityInfo ctInfo);

		void Recruit(CityInfo ctInfo);

		void Build(CityInfo ctInfo);

		void Demolish(CityInfo ctInfo);

		void OnClickAddPersonalWar(CityInfo ctInfo, WarAction action);
	}
}
