/*
 * Game data object carrying a single DisplayNationalWarVo in disp.
 */
namespace KingAssist.Game
{
	internal class NationWarPanelVo : KingAssist.FrameWork.GameDataBase
	{
		public DisplayNationalWarVo disp;
	}
}
