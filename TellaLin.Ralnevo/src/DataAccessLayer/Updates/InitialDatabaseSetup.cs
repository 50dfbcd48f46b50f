/*
 * Builds the Ralnevo database when no application version is recorded yet. It picks a schema
 * script and a follow-up script by database type. Before the logical transaction is committed, it
 * writes the internal codes for two code tables. It lets a failing DROP TABLE statement pass
 * without stopping the script.
 */
using System;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Enums.Core;

namespace TellaLin.Ralnevo.DataAccessLayer.Updates
{
    /// <summary>
    /// Creates the Ralnevo schema from scratch and seeds it, then stamps the database with version
    /// 4.51.
    /// </summary>
    public class InitialDatabaseSetup : DatabaseUpdateBase
    {
        private const string CURRENT_DB_VERSION = "4.51";

        public InitialDatabaseSetup( PrilaVia.Utils.Logging.ITechLogService techLogService ) : base( "Ralnevo", techLogService )
        {
        }

        /// <summary>
        /// Reports that this update applies only when GetAppVersion returns null, that is, when no
        /// version has been stored yet.
        /// </summary>
        public override bool CheckUpdateVersion( string connection )
        {
            TellaLinConnection dbConn = new TellaLinConnection( connection );

            return GetAppVersion( dbConn ) == null;
        }

        protected override void LogSqlScriptFile( string sql, PrilaVia.Data.Exceptions.SqlCoreException exception, out bool continueExecution )
        {
            base.LogSqlScriptFile( sql, exception, out continueExecution );

            // A failing statement that contains DROP TABLE in any letter case always lets the
            // script go on, overriding the base decision. Any other statement keeps the decision
            // the base made.
            if ( sql.IndexOf( "DROP TABLE", StringComparison.InvariantCultureIgnoreCase ) >= 0 )
                continueExecution = true;
        }

        protected override string GetSqlScript( TpDatabaseType dbType )
        {
            // Returns the name of a schema script. Only Access and SQL Server are handled, and any
            // other type throws.
            switch ( dbType )
            {
                case TpDatabaseType.Access:
                    return "Ralnevo.Access.ddl";

                case TpDatabaseType.SqlServer:
                    return "Ralnevo.SqlServer.ddl";

                default:
                    throw new ArgumentOutOfRangeException( nameof(dbType), dbType, "The given database type is not supported." );
            }
        }

        protected override string GetPostSqlScript( TpDatabaseType dbType )
        {
            // Returns the name of the script that runs after the schema script, using the same two
            // database types.
            switch ( dbType )
            {
                case TpDatabaseType.Access:
                    return "RalnevoInit.Access.sql";

                case TpDatabaseType.SqlServer:
                    return "RalnevoInit.SqlServer.sql";

                default:
                    throw new ArgumentOutOfRangeException( nameof(dbType), dbType, "The given database type is not supported." );
            }
        }

        /// <summary>
        /// Left empty, since this setup has no steps beyond its scripts.
        /// </summary>
        protected override void InternalUpdate( ITellaLinConnection connection, ref int currentStep )
        {
        }

        protected override void CommitLogicalTransaction( ITellaLinConnection connection )
        {
            InternalCodeFactory internalCodeFactory = new InternalCodeFactory( ModuleKey, TechLogService );

            // The internal codes are created before the base commit, so they are written as part
            // of the same logical transaction.
            internalCodeFactory.CreateInternalCodes( connection, InternalCodeFactory.CodeTable.IC_BOOKMODE );
            internalCodeFactory.CreateInternalCodes( connection, InternalCodeFactory.CodeTable.IC_DO_TYPE );

            base.CommitLogicalTransaction( connection );
        }

        /// <summary>
        /// The version the database is stamped with once setup completes.
        /// </summary>
        protected override string UpdateToVersion => CURRENT_DB_VERSION;
    }
}
