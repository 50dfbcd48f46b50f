using PrilaVia.Utils.IoC;
using TellaLin.Common.DataAccess;

namespace TellaLin.Business
{
    /// <summary>The core's business services work on the core tables of the connection's database.</summary>
    public abstract class ServiceBase : DataAccessBase
    {
        protected ServiceBase()
            : base(CoreDatabaseSetup.MODULE_KEY, IoC.TechLogService)
        {
        }
    }
}
