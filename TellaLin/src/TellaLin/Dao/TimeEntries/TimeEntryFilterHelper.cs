/*
 * Turns a named search time frame into concrete logon and logoff dates and applies them to a time
 * entry filter. CalculateTimeFrame derives both dates from TimeHelper.Today. SetTimeFrame writes
 * the non-null results into the filter and hands the frame back so the caller's TimeFrame property
 * can store it. SetDefault resets a filter to its starting state, and TimeEntryFilterStub's
 * constructor and TimeFrame setter run through these methods.
 */
using System;
using PrilaVia.Utils;
using TellaLin.Enums.Core;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.TimeEntries
{
    public static class TimeEntryFilterHelper
    {
        /// <summary>
        /// Calculates time frame for requested search.
        /// </summary>
        /// <param name="timeFrame">The time frame.</param>
        /// <param name="logonTime">The log on time.</param>
        /// <param name="logoffTime">The log off time.</param>
        public static void CalculateTimeFrame(this TimeEntrySearchTimeFrame timeFrame, out DateTime? logonTime, out DateTime? logoffTime)
        {
            // Both outputs stay null for UserDefined, which tells SetTimeFrame to keep the
            // filter's existing dates.
            logonTime = null;
            logoffTime = null;

            var day = TimeHelper.Today;
            // First day of the current month, the fixed end point of the previous-month and
            // last-N-months frames.
            var thisMonth = new DateTime(day.Year, day.Month, 1);

            switch (timeFrame)
            {
                case TimeEntrySearchTimeFrame.AllEntries:
                    // Both bounds become DateTime.MinValue, the same value SetDefault uses for the
                    // filter dates.
                    logoffTime = logonTime = DateTime.MinValue;
                    break;
                case TimeEntrySearchTimeFrame.CurrentYear:
                    logonTime = new DateTime(day.Year, 1, 1);
                    // The year's last day: the first of the year plus one year, minus one day.
                    logoffTime = logonTime.Value.AddYears(1).AddDays(-1);
                    break;
                case TimeEntrySearchTimeFrame.CurrentMonth:
                    logonTime = new DateTime(day.Year, day.Month, 1);
                    // Adding a month and then subtracting a day lands on the 28th to the 31st, as
                    // the month requires.
                    logoffTime = logonTime.Value.AddMonths(1).AddDays(-1);
                    break;
                case TimeEntrySearchTimeFrame.CurrentWeek:
                    logonTime = TimeHelper.PreviousWeekday(DayOfWeek.Monday, day.Date);
                    logoffTime = TimeHelper.NextWeekday(DayOfWeek.Sunday, logonTime.Value);
                    break;
                case TimeEntrySearchTimeFrame.PreviousWeek:
                    // Going back seven days first makes the Monday lookup start inside last week.
                    logonTime = TimeHelper.PreviousWeekday(DayOfWeek.Monday, day.Date.AddDays(-7));
                    logoffTime = TimeHelper.NextWeekday(DayOfWeek.Sunday, logonTime.Value);
                    break;
                case TimeEntrySearchTimeFrame.PreviousMonth:
                    logonTime = thisMonth.AddMonths(-1);
                    // The frame ends the day before the current month's first day, which is the
                    // last day of the previous month.
                    logoffTime = thisMonth.AddDays(-1);
                    break;
                case TimeEntrySearchTimeFrame.PreviousYear:
                    var firstOfYear = new DateTime(day.Year, 1, 1);
                    logonTime = firstOfYear.AddYears(-1);
                    logoffTime = logonTime.Value.AddYears(1).AddDays(-1);
                    break;
                case TimeEntrySearchTimeFrame.Last30Days:
                    logonTime = day.AddDays(-30);
                    logoffTime = day;
                    break;
                case TimeEntrySearchTimeFrame.Last3Month:
                    // Covers the three whole months before the current one; the current month is
                    // not included.
                    logonTime = thisMonth.AddMonths(-3);
                    logoffTime = thisMonth.AddDays(-1);
                    break;
                case TimeEntrySearchTimeFrame.Last6Month:
                    logonTime = thisMonth.AddMonths(-6);
                    logoffTime = thisMonth.AddDays(-1);
                    break;
                case TimeEntrySearchTimeFrame.Today:
                    logonTime = logoffTime = day;
                    break;
                case TimeEntrySearchTimeFrame.UserDefined:
                    return;

                default:
                    // Any enum value not listed here, including undefined casted values, throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Sets the time frame.
        /// </summary>
        /// <param name="filter">The time record filter.</param>
        /// <param name="timeFrame">The title time frame.</param>
        /// <returns></returns>
        public static TimeEntrySearchTimeFrame SetTimeFrame(ITimeEntryFilter filter, TimeEntrySearchTimeFrame timeFrame)
        {
            DateTime? logonTime, logoffTime;
            CalculateTimeFrame(timeFrame, out logonTime, out logoffTime);
            // A null result leaves the filter date as it was, so UserDefined keeps dates the user
            // entered.
            if (logonTime != null)
                filter.LogonTime = logonTime.Value;
            if (logoffTime != null)
                filter.LogoffTime = logoffTime.Value;
            
            // The frame is returned instead of being assigned to filter.TimeFrame, because that
            // setter in TimeEntryFilterStub calls this method and would recurse.
            return timeFrame;
        }

        public static void SetDefault(ITimeEntryFilter filter)
        {
            filter.LogoffTime = DateTime.MinValue;
            filter.LogonTime = DateTime.MinValue;            
            filter.FirstModificationTime = DateTime.MinValue;
            filter.LastModificationTime = DateTime.MinValue;            
            filter.Payment = TimeEntrySearchPayment.PaidEntries;
            // UserDefined makes SetTimeFrame leave the MinValue dates set above unchanged when
            // this assignment runs through the TimeFrame setter.
            filter.TimeFrame = TimeEntrySearchTimeFrame.UserDefined;
            filter.Confidentiality = Confidentiality.Public;
            filter.ShowWorkingTime = true;
            filter.IsOnSite = null;
            filter.EnhanceWithAuditTrail = false;

            filter.IsImportant = null;
            filter.IsNotInvoiced = null;
        }
    }
}
