using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Data;

namespace TellaLin.Common.DataAccess
{
    /// <summary>A day of a user's work model: the hours the user has to work on that weekday.</summary>
    [Table("TP_WORKMODELS")]
    public class WorkModelDay : Entity
    {
        [PropertyName("USERID"), Required]
        [ForeignKey(typeof(User), "Id")]
        public Guid UserId { get; set; }

        [PropertyName("WEEKDAY"), Required]
        public DayOfWeek Weekday { get; set; }

        [PropertyName("ESTIMATEDDURATION"), Required]
        public double EstimatedDuration { get; set; }

        public override IValueObject CreateNewObject() => new WorkModelDay();

        /// <summary>The user's hours by weekday; a weekday without a row has none.</summary>
        public static Dictionary<DayOfWeek, double> HoursByWeekday(ObjectMapper mapper, Guid userId)
            => mapper.Query<WorkModelDay>().Where(d => d.UserId == userId).ToDictionary(d => d.Weekday, d => d.EstimatedDuration);
    }
}
