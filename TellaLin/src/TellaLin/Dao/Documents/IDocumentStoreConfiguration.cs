/*
 * Storage limits contract, not an entity: database size in GB, file size in MB.
 */
namespace TellaLin.Dao.Documents
{
    public interface IDocumentStoreConfiguration
    {
        int MaxDatabaseSizeGB { get; set; }
        int MaxFileSizeMB { get; set; }
    }
}
