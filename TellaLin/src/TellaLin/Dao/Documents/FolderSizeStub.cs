/*
 * Entity stub pairing a folder path and its SourceData kind with a FileSize held as a long.
 */
using TellaLin.Dao.Core;
using TellaLin.Enums.CustomFields;

namespace TellaLin.Dao.Documents
{
    public class FolderSizeStub : EntityStub, IFolderSize
    {
        public SourceData RelatedTo { get; set; }
        public string FolderPath { get; set; }
        public long FileSize { get; set; }
    }
}
