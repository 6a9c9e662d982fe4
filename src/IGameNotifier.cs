/*
 * Callback contract that passes battle unit events and plain text status messages to a listener.
 */
using KingAssist.Game;

namespace KingAssist {
	interface IGameNotifier {
		void OnGameEvent(BattleUnitVo hVo);

		void OnMessage(string strInfo);
	}
}
