/*
 * Entity stub holding a document's raw bytes and a Hash string.
 */
using TellaLin.Dao.Core;

namespace TellaLin.Dao.Documents
{
    public class DocumentContentStub : EntityStub, IDocumentContent
    {
        public byte[] Content { get; set; }
        public string Hash { get; set; }

    }
}
