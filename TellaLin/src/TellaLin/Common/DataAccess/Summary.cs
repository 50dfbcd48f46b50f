using System;
using PrilaVia.Data;

namespace TellaLin.Common.DataAccess
{
    /// <summary>A user's month: hours worked and of breaks, the work model's target, overtime, leave and sick days.</summary>
    [Table("TP_SUMMARIES")]
    public class Summary : Entity
    {
        [PropertyName("USERID"), Required]
        [ForeignKey(typeof(User), "Id")]
        public Guid UserId { get; set; }

        /// <summary>The first day of the month.</summary>
        [PropertyName("MONTHDATE"), Required]
        public DateTime Date { get; set; }

        [PropertyName("WORKTIME100"), Required]
        public double WorkTime100 { get; set; }

        [PropertyName("BREAKTIME100"), Required]
        public double BreakTime100 { get; set; }

        [PropertyName("TARGETTIME100"), Required]
        public double TargetTime100 { get; set; }

        /// <summary>The month's hours worked less its target.</summary>
        [PropertyName("OVERTIME100"), Required]
        public double Overtime100 { get; set; }

        /// <summary>The overtime of all months up to and with this one.</summary>
        [PropertyName("TOTALOVERTIME100"), Required]
        public double TotalOvertime100 { get; set; }

        [PropertyName("LEAVEDAYS"), Required]
        public double LeaveDays { get; set; }

        [PropertyName("SICKDAYS"), Required]
        public double SickDays { get; set; }

        public override IValueObject CreateNewObject() => new Summary();
    }
}
