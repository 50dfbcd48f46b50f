/*
 * Entity stub for a document folder: a Path under a SourceData kind, a deletion flag, access and
 * manage permission strings, and a DocumentTypeId.
 */
using System;
using TellaLin.Dao.Core;
using TellaLin.Enums.CustomFields;

namespace TellaLin.Dao.Documents
{
    public class FolderStub : EntityStub, IFolder
    {
        public SourceData RelatedTo { get; set; }
        public string Path { get; set; }
        public bool IsDeleted { get; set; }
        public string AccessPermission { get; set; }
        public string ManagePermission { get; set; }
        public Guid DocumentTypeId { get; set; }
    }
}
