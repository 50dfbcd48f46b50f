/*
 * Entity contract for stored document bytes with an accompanying Hash string.
 */
using TellaLin.Dao.Core;

namespace TellaLin.Dao.Documents
{
    public interface IDocumentContent : IEntity
    {
        byte[] Content { get; set; }
        string Hash { get; set; }
    }
}
