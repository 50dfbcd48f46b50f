/*
 * Carries the global settings without table mapping and can serve as the input that
 * SaveRalnevoSettings merges into the stored row.
 */
using System;
using TellaLin.Dao.Core;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    /// <summary>
    /// In-memory settings carrier; unlike RalnevoSettings.DefaultSettings, all values start at zero
    /// or false.
    /// </summary>
    public class RalnevoSettingsStub : EntityStub, IRalnevoSettings
    {
        public Guid DefaultProjectId { get; set; }

        /// <summary>
        /// Only DefaultTaskId is nullable; the two project ids hold Guid.Empty when unset.
        /// </summary>
        public Guid? DefaultTaskId { get; set; }

        public Guid ShortBusinessTripProjectId { get; set; }

        public int RoundPrecisionInMinutes { get; set; }

        public int TransponderLengthOfId { get; set; }

        public bool UserCanOnlyBookInBetweenJoiningAndLeaving { get; set; }

        public bool UserCanNotBookOnPlannedAbsence { get; set; }

        public bool UserCanOnlyBookOnRegularWorkdays { get; set; }
    }
}
