/*
 * Maps the global booking rules to DF_GLOBAL_SETTINGS: default and short business trip project
 * references, rounding precision, transponder id length and three booking restrictions. It also
 * supplies the default values that RalnevoConfiguration returns when no row is stored.
 */
using PrilaVia.Data;
using System;
using System.ComponentModel;
using TellaLin.Common.DataAccess;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    [Serializable]
    [Table("DF_GLOBAL_SETTINGS")]
    public class RalnevoSettings : Entity, IRalnevoSettings
    {
        /// <summary>
        /// DefaultProjectId and ShortBusinessTripProjectId are non-nullable keys into TP_PROJECTS,
        /// while DefaultTaskId, a key into TP_TASKS, may be null.
        /// </summary>
        [PropertyName("DEFAULT_PROJECT")]
        [ForeignKey("TP_PROJECTS", "Id")]
        public Guid DefaultProjectId { get; set; }

        [PropertyName("DEFAULT_TASK")]
        [ForeignKey("TP_TASKS", "Id")]
        public Guid? DefaultTaskId { get; set; }

        [PropertyName("BUSINESS_TRIP_PROJECT")]
        [ForeignKey("TP_PROJECTS", "Id")]
        public Guid ShortBusinessTripProjectId { get; set; }

        [PropertyName("PRECISION_IN_MINUTES")]
        public int RoundPrecisionInMinutes { get; set; }

        [DefaultValue(4)]
        [PropertyName("LENGTH_ID")]
        public int TransponderLengthOfId { get; set; }

        [DefaultValue(true)]
        [PropertyName("ONLY_EMPLOYED")]
        public bool UserCanOnlyBookInBetweenJoiningAndLeaving { get; set; }

        [DefaultValue(true)]
        [PropertyName("NOT_ON_ABSENCE")]
        public bool UserCanNotBookOnPlannedAbsence { get; set; }

        [DefaultValue(false)]
        [PropertyName("ONLY_REGULAR")]
        public bool UserCanOnlyBookOnRegularWorkdays { get; set; }

        public override IValueObject CreateNewObject()
        {
            return new RalnevoSettings();
        }

        /// <summary>
        /// Builds defaults that match the DefaultValue attributes for id length and the two true
        /// flags, plus a rounding precision of 1 that has no attribute; project ids stay Guid.Empty
        /// and regular-workday booking stays false.
        /// </summary>
        public static RalnevoSettings DefaultSettings()
        {
            return new RalnevoSettings
            {
                RoundPrecisionInMinutes = 1,
                TransponderLengthOfId = 4,
                UserCanOnlyBookInBetweenJoiningAndLeaving = true,
                UserCanNotBookOnPlannedAbsence = true
            };
        }
    }
}
