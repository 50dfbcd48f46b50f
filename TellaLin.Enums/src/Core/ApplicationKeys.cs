/*
 * Short string keys, one per application or variant name, held as constants in one static class.
 */
namespace TellaLin.Enums.Core
{
    public static class ApplicationKeys
    {
        /// <summary>
        /// Every member is const, so its value is compiled into calling assemblies, and changing
        /// one means rebuilding each dependent assembly.
        /// </summary>
        public const string TELLALIN_PRO = "Tp";
        public const string TELLALIN_ONE = "One";
        public const string TELLALIN_TEN = "Ten";        
        public const string PZE_TERMINAL = "PZE";
        public const string PZE_TERMINAL_LIGHT = "PZL";
        public const string PZE_WATCHER = "WAT";
        public const string PZE_STUDIO = "STU";
        public const string PZE_ONLINE = "ONL";
        public const string TELLALIN_BI = "BI";
        public const string TELLALIN_SYNC = "SYN";

        /// <summary>
        /// Alias of PZE_TERMINAL_LIGHT: both names give the same key, so a comparison cannot tell
        /// them apart.
        /// </summary>
        public const string TERMINAL_ONLY = PZE_TERMINAL_LIGHT;

        public const string ONLINE_ONLY = "OLL";

        public const string WATCHER_ONLY = "WAL";

        public const string STUDIO_ONLY = "STL";
        public const string DIGITAL = "DIG";
    }
}
