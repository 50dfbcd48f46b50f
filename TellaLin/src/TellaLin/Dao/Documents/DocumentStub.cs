/*
 * Audit-entity stub for document metadata; it holds no bytes itself, only a ContentId Guid.
 * FolderId and DocumentTypeId are Guid links. The nullable EstimatedDeleteDate, LegalHold and
 * LegalHoldBy stay null until they are set.
 */
using System;
using TellaLin.Dao.Core;
using TellaLin.Enums.Documents;

namespace TellaLin.Dao.Documents
{
    public class DocumentStub : AuditEntityStub, IDocument
    {
        public Guid ParentId { get; set; }
        public Guid FolderId { get; set; }
        public string Name { get; set; }
        public string MimeType { get; set; }
        public long Size { get; set; }
        public Guid ContentId { get; set; }
        public string AccessPermission { get; set; }
        public string ManagePermission { get; set; }
        public Guid DocumentTypeId { get; set; }
        public DateTime? EstimatedDeleteDate { get; set; }
        public DateTime? LegalHold { get; set; }
        public Guid? LegalHoldBy { get; set; }
        public DocumentState DocumentState { get; set; }
    }
}
