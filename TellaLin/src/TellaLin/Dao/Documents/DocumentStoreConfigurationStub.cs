/*
 * Serializable storage limits that are not an entity: database size in gigabytes, file size in
 * megabytes.
 */
using System;

namespace TellaLin.Dao.Documents
{
    [Serializable]
    public class DocumentStoreConfigurationStub : IDocumentStoreConfiguration
    {
        public int MaxDatabaseSizeGB { get; set; }
        public int MaxFileSizeMB { get; set; }
    }
}
