using System.Collections.Generic;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.UpdateService;

namespace TellaLin.Module.Infrastructure.Configuration
{
    /// <summary>What the application server needs to know of a module that it loads.</summary>
    public interface ITechModuleInformation
    {
        string ModuleKey { get; }
        bool IsTechnicalUserValid(string technicalUser, string password);
        IEnumerable<IUpdateService> GetUpdateServices();
        IDatabaseProvider GetDatabaseProvider();
        IEnumerable<string> EvaluateAllowedFunctions(string userGroup);
    }
}
