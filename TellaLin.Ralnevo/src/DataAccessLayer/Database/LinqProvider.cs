/*
 * Exposes the database tables as LINQ queries through one ObjectMapper that the provider owns and
 * disposes. The mapper is either built from an ITellaLinConnection at construction or created from
 * the DatabaseConnection property on first use of Mapper. Every query property goes through
 * Mapper, so the first query triggers that creation. Callers open it in a using block and call
 * ToList on results inside that block, because Dispose releases the mapper.
 */
using System;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Data.Linq;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    /// <summary>
    /// This is the central provider for LINQ to get data from the DB. 
    /// </summary>
    public class LinqProvider : RalnevoDataAccessBase, IDisposable
    {

        #region Fields

        /// <summary>
        /// Cached mapper: null until a constructor or Mapper sets it, and reset to null by Dispose.
        /// </summary>
        protected ObjectMapper mapper;

        #endregion


        #region Constructors(and destructor)

        /// <summary>
        /// Initializes a new instance of the <see cref="LinqProvider"/> class. 
        /// </summary>
        public LinqProvider(ITellaLinConnection connection)
        {
            mapper = CreateMapper(connection);
        }

        public LinqProvider()
        {

        }

        public LinqProvider(DatabaseConnection connection)
        {
            // Only stored here; Mapper builds the mapper from it lazily.
            Connection = connection;
        }

        ~LinqProvider()
        {
            Dispose(false);
        }

        #endregion

        #region Implementation of IDisposable

        public void Dispose()
        {
            Dispose(true);
            // The mapper is already released, so the finalizer need not run.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the cached mapper or, when none exists, creates one from Connection and caches
        /// it; after Dispose the next access creates a fresh one.
        /// </summary>
        public virtual ObjectMapper Mapper
        {
            get { return mapper ?? (mapper = OBM.CreateMapper(Connection)); }
        }

        /// <summary>
        /// The flag is not consulted: any call releases the mapper if one is present and clears the
        /// field, so a repeated call returns at once.
        /// </summary>
        protected virtual void Dispose(bool b)
        {
            if (mapper == null)
            {
                return;
            }

            mapper.Dispose();
            mapper = null;
        }

        public DatabaseConnection Connection { get; protected set; }

        #endregion

        public IQueryable<Device> Devices
        {
            get { return Mapper.Query<Device>(); }
        }

        public IQueryable<Transponder> Transponders
        {
            get { return Mapper.Query<Transponder>(); }
        }

        public IQueryable<LinkBridge<Transponder, Device>> TransponderValidDevices
        {
            // Bridge queries name their link table explicitly, unlike the entity queries above,
            // which rely on the type alone.
            get { return Mapper.Query<LinkBridge<Transponder, Device>>("DF_TRANSPONDER_DEVICE"); }
        }

        public IQueryable<ArchiveTableSet> ArchiveTableSets
        {
            get { return Mapper.Query<ArchiveTableSet>(); }
        }

        public IQueryable<Infotext> Infotexts
        {
            get { return Mapper.Query<Infotext>(); }
        }

        public IQueryable<LinkBridge<Infotext, User>> InfotextUsers
        {
            get { return Mapper.Query<LinkBridge<Infotext, User>>("DF_INFOS_USERS"); }
        }

        public IQueryable<LinkBridge<Infotext, Device>> InfotextDevices
        {
            get { return Mapper.Query<LinkBridge<Infotext, Device>>("DF_INFOS_DEVICE"); }
        }

        public IQueryable<DeviceLog> DeviceLogs
        {
            get { return Mapper.Query<DeviceLog>(); }
        }

        public IQueryable<RalnevoSettings> RalnevoSettings
        {
            get { return Mapper.Query<RalnevoSettings>(); }
        }

        public IQueryable<AppSettingDbo> AppSettingDbos
        {
            get { return Mapper.Query<AppSettingDbo>(); }
        }

        public IQueryable<User> Users
        {
            get { return Mapper.Query<User>(); }
        }

    }

}
