/*
 * The player's record store that PlayerState creates; no part of the program reads or writes it.
 */
namespace KingAssist
{
    class PlayerRecordManager
    {
    }
}
