/*
 * Serves as the base for this module's data access classes and passes the fixed "Ralnevo" module
 * key and a tech log service to DataAccessBase.
 */
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using TellaLin.Common.DataAccess;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    public class RalnevoDataAccessBase : DataAccessBase
    {
        public const string MODULE_KEY = "Ralnevo";

        protected RalnevoDataAccessBase(ITechLogService techLogService) : base(MODULE_KEY, techLogService)
        {
        }

        /// <summary>
        /// Takes the log service from IoC.TechLogService when none is passed in.
        /// </summary>
        protected RalnevoDataAccessBase() : base(MODULE_KEY, IoC.TechLogService)
        {
        }
    }
}
