/*
 * Empty subclass of ConfigBase; every member is inherited.
 */
namespace KingAssist.Config
{
	internal class GameConfigEntry : ConfigBase
	{
	}
}
