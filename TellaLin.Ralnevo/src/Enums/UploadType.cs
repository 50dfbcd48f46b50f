/*
 * Names the kind of data an upload carries; unset values read as Undefined.
 */
namespace TellaLin.Ralnevo.Enums
{
    public enum UploadType
    {
        Undefined = 0,
        Transponder = 1,
        Infotext = 2,
        Balances = 3,
        ShortBusinessTrip = 4,
        Projects = 5,
        Tasks = 6,
        Customers=7,
    }
}
