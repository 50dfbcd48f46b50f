/*
 * Loads and saves the global settings row. Loading returns the first stored row, or
 * RalnevoSettings.DefaultSettings when the table is empty. Saving loads the first row or starts a
 * new one, merges the incoming values into it and flat-saves it in a committed transaction, so an
 * existing row is updated instead of another being added.
 */
using PrilaVia.Data;
using PrilaVia.Utils.Logging;
using System;
using System.Linq;
using TellaLin.Common.DataAccess;
using TellaLin.Common.DataAccess.Mappings;
using TellaLin.Dao;
using TellaLin.Ralnevo.DataAccessLayer.Mappings;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    public class RalnevoConfiguration : RalnevoDataAccessBase, IRalnevoConfiguration
    {
        public RalnevoConfiguration(ITechLogService logService) : base(logService)
        {
        }

        public IRalnevoSettings LoadRalnevoSettings(ITellaLinConnection connection)
        {
            TechLogService.LogMethodInvocation(GetType(), "LoadRalnevoSettings");
            using (var provider = new LinqProvider(connection))
            {
                // Returns the default object without storing it; nothing is written until
                // SaveRalnevoSettings runs.
                return provider.RalnevoSettings.FirstOrDefault() ?? RalnevoSettings.DefaultSettings();
            }
        }

        public void SaveRalnevoSettings(ITellaLinConnection connection, IRalnevoSettings settings)
        {
            TechLogService.LogMethodInvocation(GetType(), "SaveRalnevoSettings", settings);
            if (settings == null)
                throw new ArgumentNullException("settings");

            using (var provider = new LinqProvider(connection))
            {
                // Builds the transaction on the same provider's mapper that the read below uses.
                using (var transaction = new Transaction(provider.Mapper))
                {
                    var dbo = provider.RalnevoSettings.FirstOrDefault() ?? new RalnevoSettings();
                    dbo = RalnevoSettingsMapping.MergeRalnevoSettings(dbo, settings);
                    transaction.Mapper.FlatSave(dbo);
                    transaction.Commit();
                }
            }
        }
    }
}
