/*
 * ExtendedConfig is an empty subclass that adds nothing to DungeonStage.
 */
namespace KingAssist.Config
{
    class ExtendedConfig : DungeonStage
    {
    }
}
