/*
 * Integer command identifiers for switching view, exit, report, and uploading or downloading
 * settings.
 */
namespace KingAssist.Game
{
    public class SystemCommandEnum
    {
        public const int switchView = 0x405d;
        public const int exit = 0x405f;
        public const int report = 0x405e;
        public const int uploadsetting = 0x405b;
        public const int downsetting = 0x405c;
    }
}
