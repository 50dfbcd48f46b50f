using System;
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
    }
}
