namespace TellaLin.Module.Infrastructure.UpdateService
{
    /// <summary>One step of a module's database update; the host runs each whose check answers true.</summary>
    public interface IUpdateService
    {
        string ModuleKey { get; }
        bool CheckUpdateVersion(string connectionString);
        void Update(string connectionString);
    }
}
