/*
 * Stores and reads leave amounts whose meaning depends on LeaveCalculation. In Days mode the day
 * figure is what counts. In Hours mode the hour figure is what counts, and days are derived by
 * dividing by leavePerDay. The setters only assign, and the getters apply the mode.
 */
using System;
using TellaLin.Enums.Users;

namespace TellaLin.Dao.Core
{
    public static class LeaveHelper
    {
        public static void SetLeave(LeaveCalculation leaveCalculation, out double? backingField, double? value)
        {
            backingField = value;
        }

        /// <summary>
        /// Returns null in Days mode to hide the hour value, and throws for any enum value other
        /// than Days or Hours.
        /// </summary>
        public static double? GetLeave(LeaveCalculation leaveCalculation, double? value)
        {
            switch (leaveCalculation)
            {
                case LeaveCalculation.Days:
                    return null;
                case LeaveCalculation.Hours:
                    return value;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Writes only backingLeaveAsDays; backingLeave and leavePerDay are left as passed.
        /// </summary>
        public static void SetLeaveAsDays(LeaveCalculation leaveCalculation, out double backingLeaveAsDays, ref double? backingLeave, double leavePerDay, double value)
        {
            backingLeaveAsDays = value;
        }

        /// <summary>
        /// In Hours mode, 16 hours with a leavePerDay of 8 gives 2 days; a missing hour value or a
        /// leavePerDay of zero or less yields 0 instead of dividing.
        /// </summary>
        public static double GetLeaveAsDays(LeaveCalculation leaveCalculation, double backingLeaveAsDays, double? backingLeave, double leavePerDay)
        {
            switch (leaveCalculation)
            {
                case LeaveCalculation.Days:
                    return backingLeaveAsDays;
                case LeaveCalculation.Hours:
                    if (leavePerDay > 0 && backingLeave.HasValue)
                    {
                        return backingLeave.Value / leavePerDay;
                    }
                    else
                    {
                        return 0;
                    }
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
