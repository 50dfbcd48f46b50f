using System;
using TellaLin.Enums.Core;

namespace TellaLin.Dao
{
    public interface ITellaLinConnection
    {
        string ConnectionString { get; }
        TpDatabaseType TpDatabaseType { get; }
        /// <summary>The user the connection works for, set when the principal is initialised.</summary>
        Guid CurrentUserId { get; set; }
    }
}
