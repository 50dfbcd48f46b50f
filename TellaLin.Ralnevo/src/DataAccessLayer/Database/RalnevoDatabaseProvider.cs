/*
 * Lists the entity types this module maps and uses them to check the database schema and to read
 * the stored application version for a connection string.
 */
using PrilaVia.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Common.DataAccess.Mappings;
using TellaLin.Dao;
using TellaLin.Dao.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    public class RalnevoDatabaseProvider : RalnevoDataAccessBase, IDatabaseProvider
    {
        /// <summary>
        /// These are the types CheckDatabaseIntegrity passes to the integrity check; a mapped
        /// entity left out of this array is not checked.
        /// </summary>
        public static readonly Type[] Mappings =
        {
            typeof(Device),
            typeof(Transponder),
            typeof(ArchiveTableSet),
            typeof(Infotext),
            typeof(DeviceLog),
            typeof(RalnevoSettings),
            typeof(AppSettingDbo)
        };

        public IEnumerable<IIntegrityInfo> CheckDatabaseIntegrity(string connectionString)
        {
            var connection = GetTellaLinConnection(connectionString);
            using (var mapper = CreateMapper(connection))
            {
                var integrityInfos = mapper.Persister.Integrity.CheckIntegrity(Mappings, mapper);

                return integrityInfos.Select(i => i.ToIntegrityInfo());
            }
        }

        public IAppVersion CurrentDatabaseVersion(string connectionString)
        {
            var connection = GetTellaLinConnection(connectionString);
            return GetAppVersion(connection);
        }

        /// <summary>
        /// Is virtual and protected internal, so a derived class can return a different connection
        /// for the same string.
        /// </summary>
        protected internal virtual ITellaLinConnection GetTellaLinConnection(string connectionString)
        {
            return new TellaLinConnection(connectionString);
        }
    }
}
