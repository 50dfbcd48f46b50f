/*
 * Kind of file-system entry, Folder or Document, with Undefined as zero.
 */
namespace TellaLin.Enums.Documents
{
    public enum FileSystemEntryType
    {
        Undefined = 0,
        Folder = 1,
        Document = 2
    }
}
