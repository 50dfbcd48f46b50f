/*
 * Entity contract reporting a long FileSize for one folder path and SourceData kind.
 */
using TellaLin.Dao.Core;
using TellaLin.Enums.CustomFields;

namespace TellaLin.Dao.Documents
{
    public interface IFolderSize : IEntity
    {
        SourceData RelatedTo { get; set; }
        string FolderPath { get; set; }
        long FileSize { get; set; }
    }
}
