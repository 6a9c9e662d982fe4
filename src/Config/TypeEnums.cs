/*
 * Declares a sort direction and a choice of file attribute: name, length, extension or one of
 * three timestamps.
 */
namespace KingAssist.Config
{
    public enum FileAsc
    {
        Asc = 0,
        Desc,
    }
    public enum FileOrder
    {
        Name = 0,
        Length,
        Extension,
        CreationTime,
        LastAccessTime,
        LastWriteTime,
    }
}
