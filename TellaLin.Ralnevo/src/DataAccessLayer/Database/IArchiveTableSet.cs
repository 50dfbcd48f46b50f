/*
 * Extends a logged time-recording record with archive data: when it was archived, when it was
 * processed, and the error and result of that processing.
 */
#region Using Directives

using System;
using TellaLin.Dao.Core;
using TellaLin.Ralnevo.Enums;

#endregion

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    public interface IArchiveTableSet : IPzeTableSet, IEntity
    {
        DateTime Created
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so an archived set can exist without a processing time.
        /// </summary>
        DateTime? Processed
        {
            get;
            set;
        }

        string Error
        {
            get;
            set;
        }

        LoggingResult Result
        {
            get;
            set;
        }
    }
}
