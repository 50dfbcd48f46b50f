/*
 * Three GPS tracking levels, ordered from Deny at -1 through Optional to Mandatory.
 */
namespace TellaLin.Enums.Configuration
{
    public enum GPSTracking
    {
        Deny = -1,
        Optional = 0,
        Mandatory = 1
    }
}
