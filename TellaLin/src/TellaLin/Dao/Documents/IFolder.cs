/*
 * Entity contract for a document folder identified by Path under a SourceData kind. It also
 * carries a deletion flag, permission strings and a DocumentTypeId Guid.
 */
using System;
using TellaLin.Dao.Core;
using TellaLin.Enums.CustomFields;

namespace TellaLin.Dao.Documents
{
    public interface IFolder : IEntity
    {
        SourceData RelatedTo { get; set; }
        string Path { get; set; }
        bool IsDeleted { get; set; }
        string AccessPermission { get; set; }
        string ManagePermission { get; set; }
        Guid DocumentTypeId { get; set; }
    }
}
