namespace TellaLin.Module.Infrastructure.DatabaseProvider
{
    /// <summary>A table or column that the module needs and the database lacks.</summary>
    public interface IIntegrityInfo
    {
        string TableName { get; }
        string ColumnName { get; }
        string Message { get; }
    }
}
