/*
 * Entity stub naming a document type with its integer RetentionPeriod.
 */
using TellaLin.Dao.Core;

namespace TellaLin.Dao.Documents
{
    public class DocumentTypeStub : EntityStub, IDocumentType
    {
        public string TypeName { get; set; }
        public int RetentionPeriod { get; set; }
    }
}
