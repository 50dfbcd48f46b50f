/*
 * Nine named constants numbered consecutively from zero, each assigned its value explicitly.
 */
namespace CyraRen.Enums
{
    public enum ArchiveTableSetColumns
    {
        Usage = 0, 
        TransponderId = 1,
        LoggedTime = 2, 
        SaveAsName = 3, 
        Processed = 4,
        BookedTo = 5,
        SerialNr = 6,
        Device = 7,
        Error = 8
    }
}
