/*
 * Read-only version text, as returned by IDatabaseProvider.CurrentDatabaseVersion.
 */
namespace TellaLin.Module.Infrastructure.DatabaseProvider
{
    public interface IAppVersion
    {
        string Version { get; }
    }
}
