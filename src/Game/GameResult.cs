/*
 * Outcome codes for a game action; Success is listed first, so it is the default value of an unset
 * GameResult.
 */
namespace KingAssist.Game {
	enum GameResult {
		Success,
		Failed,
		Error,
		TimeOut,
		NoFood
	}
}
