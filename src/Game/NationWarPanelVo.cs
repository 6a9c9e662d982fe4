/*
 * Game data object carrying a single DisplayNationalWarVo in disp.
 */
namespace KingAssist.Game
{
	internal class NationWarPanelVo : KingAssist.FrameWork.JsonModel
	{
		public DisplayNationalWarVo disp;
	}
}
