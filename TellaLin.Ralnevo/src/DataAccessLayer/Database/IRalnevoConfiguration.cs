#region Using Directives

using System;
using TellaLin.Dao;

#endregion

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    /// <summary>
    ///     This interface provides access to the possible (manageable) ralnevo configuration settings.
    /// </summary>
    public interface IRalnevoConfiguration
    {
        /// <summary>
        ///     Loads the ralnevo settings.
        /// </summary>
        /// <param name="connection">  The database connection. </param>
        IRalnevoSettings LoadRalnevoSettings(ITellaLinConnection connection);

        /// <summary>
        ///     Saves the given ralnevo settings.
        /// </summary>
        /// <param name="connection"> The database connection. </param>
        /// <param name="settings">   The settings. </param>
        void SaveRalnevoSettings(ITellaLinConnection connection, IRalnevoSettings settings);
    }

    /// <summary>
    /// The configurable settings that govern how records from the terminals are booked.
    /// </summary>
    public interface IRalnevoSettings
    {
        /// <summary>
        ///     Gets or sets a Guid that represents the default project id for tasks started from the ralnevo.
        ///     This id is as well used if barcodes does not contain a valid project part.
        /// </summary>
        /// <value>   The default project's id. </value>
        Guid DefaultProjectId
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets a Guid that represents the default task id for tasks started from
        ///     the ralnevo. This id is as well used if barcodes does not contain a valid task part. The
        ///     value can commonly be set to <c>null</c> in case you have just a simple time tracking
        ///     setup without any additional tasks.
        /// </summary>
        /// <value>  The default task's id. </value>
        Guid? DefaultTaskId
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the project id for short business trips.
        /// </summary>
        /// <value>
        /// The short business trip project id.
        /// </value>
        Guid ShortBusinessTripProjectId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the round precision in minutes.
        /// </summary>
        /// <value>
        /// The round precision in minutes.
        /// </value>
        int RoundPrecisionInMinutes
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the transponder's id length.
        /// </summary>
        /// <value>
        /// The transponder's id length.
        /// </value>
        int TransponderLengthOfId
        {
            get;
            set;
        }

        /// <summary>
        /// When set, bookings are only accepted between the user's joining and leaving dates.
        /// </summary>
        bool UserCanOnlyBookInBetweenJoiningAndLeaving
        {
            get;
            set;
        }   

        /// <summary>
        /// When set, bookings on days with a planned absence are refused.
        /// </summary>
        bool UserCanNotBookOnPlannedAbsence      
        {
            get;
            set;
        }     
        /// <summary>
        /// When set, bookings are only accepted on the user's regular workdays.
        /// </summary>
        bool UserCanOnlyBookOnRegularWorkdays
        {
            get;
            set;
        }
    }
}
