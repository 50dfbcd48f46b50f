/*
 * Entity contract naming a document type and its integer RetentionPeriod.
 */
using TellaLin.Dao.Core;

namespace TellaLin.Dao.Documents
{
    public interface IDocumentType : IEntity
    {
        string TypeName { get; set; }
        int RetentionPeriod { get; set; }
    }
}
