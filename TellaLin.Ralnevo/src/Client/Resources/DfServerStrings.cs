/*
 * Each text is an expression-bodied static property that returns a constant English string.
 * Callers read it like a resource and get the same text on every call, with no lookup by culture.
 */
namespace TellaLin.Ralnevo.Client.Resources
{
    /// <summary>The module's texts for connection types, service requests and validity.</summary>
    public static class DfServerStrings
    {
        public static string IpConnectionType_Active => "Active";
        /// <summary>
        /// The LegacyPolling connection type is shown simply as Polling.
        /// </summary>
        public static string IpConnectionType_LegacyPolling => "Polling";
        public static string IpConnectionType_SemiAutomatic => "Semi-automatic";
        public static string Service_UploadAll => "Upload all";
        public static string Service_UploadTransponder => "Upload transponders";
        public static string Service_UploadInfotexts => "Upload infotexts";
        public static string Service_UploadBalances => "Upload balances";
        public static string ValidFor_All_Employees => "All employees";
        public static string ValidFor_None_Devices => "No devices";
    }
}
