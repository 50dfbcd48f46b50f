/*
 * Contract for document metadata as an audit entity. It holds no bytes, only a ContentId Guid.
 * Size is a long, and legal hold is expressed by a nullable DateTime together with the nullable
 * Guid in LegalHoldBy.
 */
using System;
using TellaLin.Dao.Core;
using TellaLin.Enums.Documents;

namespace TellaLin.Dao.Documents
{
    public interface IDocument : IAuditEntity
    {
        Guid ParentId { get; set; }
        Guid FolderId { get; set; }
        string Name { get; set; }
        string MimeType { get; set; }
        long Size { get; set; }
        Guid ContentId { get; set; }
        string AccessPermission { get; set; }
        string ManagePermission { get; set; }
        Guid DocumentTypeId { get; set; }
        DateTime? EstimatedDeleteDate { get; set; }
        DateTime? LegalHold { get; set; }
        Guid? LegalHoldBy { get; set; }
        DocumentState DocumentState { get; set; }

    }
}
