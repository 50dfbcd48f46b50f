// Stands in for the maker's framework PrilaVia.Data: the stored object, the connection, the link row and
// the mapper's exception.
using System;

namespace PrilaVia.Data
{
    /// <summary>A stored object; the mapper keys it by its Guid property Id and reads IsNew.</summary>
    public interface IValueObject
    {
        IValueObject CreateNewObject();
    }

    public class DatabaseConnection
    {
        public DatabaseConnection(string connectionString) { ConnectionString = connectionString; }
        public string ConnectionString { get; }
    }

    /// <summary>A row of a link table: the owner and one object of its list.</summary>
    public class LinkBridge<TParent, TClient>
    {
        public TParent Parent { get; set; }
        public TClient Client { get; set; }
    }

    public static class OBM
    {
        public static ObjectMapper CreateMapper(DatabaseConnection connection) => new ObjectMapper(connection);
    }

    public interface INativePersister
    {
        int ExecuteWithParameter(string sql, object p01);
    }

    /// <summary>A table or column that a mapped type needs and the database lacks.</summary>
    public class IntegrityResult
    {
        public string Table { get; set; }
        public string Column { get; set; }
        public string Message { get; set; }
    }
}

namespace PrilaVia.Data.Exceptions
{
    public class SqlCoreException : Exception
    {
        public SqlCoreException(string message, Exception inner) : base(message, inner) { }
    }
}
