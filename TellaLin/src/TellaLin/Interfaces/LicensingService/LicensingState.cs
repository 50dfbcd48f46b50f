/*
 * Outcomes of GetLicensingState; InitError means no trial end date could be read.
 */
namespace TellaLin.Interfaces.LicensingService
{
    public enum LicensingState
    {
        InitError,
        Ok,
        Grace,
        Test,
        TestExpired,
        Expired
    }
}
