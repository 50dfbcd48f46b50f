/*
 * Names the kind of database, with Unknown as the zero default.
 */
namespace TellaLin.Enums.Core
{
    public enum TpDatabaseType
    {
        Unknown,
        Access,
        SqlServer
    }
}
