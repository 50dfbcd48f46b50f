using System;
using PrilaVia.Data;
using TellaLin.Enums.Core;

namespace TellaLin.Dao
{
    /// <summary>
    /// A connection string names an Access database (a Jet or ACE provider) or a SQL Server database
    /// (a data source); anything else is of unknown type.
    /// </summary>
    public class TellaLinConnection : DatabaseConnection, ITellaLinConnection
    {
        public TellaLinConnection(string connectionString)
            : base(connectionString ?? string.Empty)
        {
            var text = ConnectionString.ToUpperInvariant();
            TpDatabaseType = text.Contains("MICROSOFT.JET") || text.Contains("MICROSOFT.ACE") ? TpDatabaseType.Access
                : text.Contains("DATA SOURCE") ? TpDatabaseType.SqlServer
                : TpDatabaseType.Unknown;
        }

        public TpDatabaseType TpDatabaseType { get; }

        public Guid CurrentUserId { get; set; }
    }
}
