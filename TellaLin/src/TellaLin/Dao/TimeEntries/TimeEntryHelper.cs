using System;
using PrilaVia.Utils;
using TellaLin.Enums;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.TimeEntries
{
    /// <summary>
    /// Common helpers for time entries.
    /// </summary>
    public static class TimeEntryHelper
    {
        /// <summary>
        /// Recalculates the exact work time including cut time.
        /// </summary>
        /// <remarks>
        /// Updates all related values of the object instance.
        /// </remarks>
        /// <param name="entry"></param>
        /// <returns>Calculated exact work time in hours</returns>
        public static double RecalcExactWorktime(this ITimeEntry entry)
        {
            // Only default work entries are recalculated; for any other usage the stored
            // WorkTime100 is returned unchanged.
            if (entry.Usage == TimeEntryType.WorkTime)
            {
                entry.Duration100 = DurationTimeSpan(entry).TotalHours;
                // Work time is clamped at zero, so breaks and cut time longer than the duration
                // never give a negative value. Example: 8.0 - 0.5 - 0.25 = 7.25 hours.
                entry.WorkTime100 = Math.Max(0, entry.Duration100 - entry.BreakTime100 - entry.CutTime100);
            }
            return entry.WorkTime100;
        }

        /// <summary>
        /// Recalculate duration of given time frame entry.
        /// </summary>
        /// <param name="entry">The entry to reacalculate.</param>
        /// <returns>Calculated duration time value in hours.</returns>
        public static double RecalcDuration(this ITimeEntry entry)
        {
            // A duration entry has no logoff time, so its stored duration is the only source and
            // is left as is.
            if (entry.IsDurationEntry())
                return entry.Duration100;

            // Unlike RecalcExactWorktime, this stores the rounded hour total.
            entry.Duration100 = DurationTimeSpan(entry).TotalHoursRounded();
            return entry.Duration100;
        }

        /// <summary>
        /// Calculates the <see cref="TimeSpan"/> between LogonTime and LogoffTime.
        /// </summary>
        /// <param name="entry">The time entry.</param>
        /// <returns>The timespan.</returns>
        public static TimeSpan DurationTimeSpan(ITimeEntryEssentials entry)
        {
            // Duration entries are rebuilt from their stored hours because LogoffTime is MinValue
            // and cannot be subtracted.
            if (entry.IsDurationEntry())
                return TimeSpan.FromHours(entry.Duration100);

            var tS = entry.LogoffTime - entry.LogonTime;
            // A logoff before the logon yields zero rather than a negative span.
            if (tS.Ticks < 0)
                tS = TimeSpan.Zero;
            return tS;
        }

        /// <summary>
        /// Counts the calendar days an entry touches, including both the first and the last day.
        /// </summary>
        public static int CalculateDays(ITimeEntryEssentials entry, bool isSeries)
        {
            // A duration entry always counts as a single day.
            if (entry.LogoffTime == DateTime.MinValue)
                return 1;

            // Example: logon on the 3rd, logoff on the 5th gives 2 + 1 = 3 days.
            var days = (entry.LogoffTime.Date - entry.LogonTime.Date).Days + 1;

            // A logoff at exactly midnight ends on the previous day, so that day is not counted,
            // except for series entries. Example: the 3rd 08:00 to the 4th 00:00 gives 1 day.
            if (entry.LogoffTime.Hour == 0 && entry.LogoffTime.Minute == 0 && entry.LogoffTime.Second == 0 &&
                !isSeries)
                days--;

            return days;
        }

        /// <summary>
        /// Converts time value to string representation (in hh:mm oder dd.dd) depending on current viewing system.
        /// </summary>
        /// <param name="time">The hour of the time value</param>
        /// <param name="viewingSystem">The current viewing mode.</param>
        /// <param name="appendix">An optional appendix to the formatted time value.</param>
        /// <remarks>
        /// If time value is zero a space " " is returned.
        /// <para />
        /// Please note:
        /// <para />
        /// If viewing mode is dd.dd the decimal separator is adapted by current valid culture for the current user.
        /// </remarks>
        /// <returns>The formated time value.</returns>
        public static string ToString(double time, ViewingSystem viewingSystem, string appendix = null, bool showEmptyTimes = false)
        {
            var t = " ";

            // Zero is shown as a single space unless empty times are requested; this check comes
            // before the NaN check.
            if (time == 0 && !showEmptyTimes)
                return t;

            if (double.IsNaN(time))
                return "NaN";
            
            switch (viewingSystem)
            {
                case ViewingSystem.System60:

                    var ts = TimeHelper.ToTimeSpan(time);

                    // The sign is written separately because both the hour and minute parts are
                    // printed as absolute values.
                    t = (time < 0) ? "-" : string.Empty;

                    // Example: 1.5 hours prints as "1:30", -1.5 as "-1:30".
                    t += ((int)(Math.Abs(TimeHelper.TotalHoursRounded(ts)))).ToString("0")
                        + ":"
                        + Math.Abs(ts.Minutes).ToString("00");
                    break;

                case ViewingSystem.System100:
                    // Uses the current culture's decimal separator, for example 7.25 may print as
                    // "7,25".
                    t = time.ToString("0.00");
                    break;
            }

            // The appendix follows a single space, which ToValue strips again when parsing.
            if (!string.IsNullOrEmpty(appendix))
                t += " " + appendix;

            return t;
        }

        /// <summary>
        /// Converts formatted time string into time value.
        /// </summary>
        /// <param name="time">The time text.</param>
        /// <param name="viewingSystem">The viewing system.</param>
        /// <returns>Time value as double</returns>
        public static double ToValue (string time, ViewingSystem viewingSystem)
        {
            // Null or empty text parses as zero.
            if (time.IsNullOrEmpty())
                return 0;

            //Remove dates/entry count etc.
            if (time.Contains(" "))
                time = time.Split(new [] { ' ' }, 2)[0];
 
            var t = 0.0;
            try
            {
                switch (viewingSystem)
                {
                    case ViewingSystem.System60:

                        // Accepts "h:mm" or a bare hour count; three or more parts parse as zero.
                        string[] td = time.Split(':');
                        // Example: "7:45" gives 7 hours 45 minutes, which is 7.75.
                        TimeSpan ts = td.Length == 2 ? new TimeSpan(Math.Abs(int.Parse(td[0])), int.Parse(td[1]), 0) :
                                      td.Length == 1 ? new TimeSpan(Math.Abs(int.Parse(td[0])), 0, 0) : TimeSpan.Zero;

                        // The sign before the hours holds for the minutes too: "-1:30" is -1.5.
                        t = td[0].StartsWith("-") ? -ts.TotalHours : ts.TotalHours;
                        break;

                    case ViewingSystem.System100:
                        // Parses with the culture ToString formats with.
                        t = double.Parse(time, System.Threading.Thread.CurrentThread.CurrentCulture);
                        break;
                }
            }
            catch (Exception)
            {
                // ignored
            }
            // Unparseable text returns 0, because parse exceptions are swallowed.
            return t;
        }

        /// <summary>
        /// Returns the current logging state of the user.
        /// </summary>
        /// <param name="activeEntry">The active entry.</param>
        /// <returns>The logging state</returns>
        public static TimeEntryLoggingState GetTimeEntryLoggingState(this IActiveTimeEntry activeEntry)
        {
            // A null entry means not logged in; a break start later than the break end means a
            // break is still open.
            return activeEntry == null ? TimeEntryLoggingState.NoActiveEntry : 
                activeEntry.BreakStartTime.Ticks > activeEntry.BreakEndTime.Ticks ? TimeEntryLoggingState.BreakTimeLogging : TimeEntryLoggingState.WorkTimeLogging;
        }

        /// <summary>
        /// Determines whether this instance is a duration time entry.
        /// </summary>
        /// <param name="timeEntry">The time entry to check.</param>
        /// <returns><c>true</c> if the specified time entry is duration time entry; otherwise, <c>false</c>.</returns>
        public static bool IsDurationEntry(this ITimeEntryEssentials timeEntry)
        {
            // MinValue as LogoffTime marks an entry that holds only a duration; IsTimeFrameEntry
            // is its exact opposite.
            return timeEntry.LogoffTime == DateTime.MinValue;
        }

        /// <summary>
        /// Determines whether the specified time entry is time frame entry.
        /// </summary>
        /// <param name="timeEntry">The time entry to check.</param>
        /// <returns><c>true</c> if the specified time entry is time frame entry; otherwise, <c>false</c>.</returns>
        public static bool IsTimeFrameEntry(this ITimeEntryEssentials timeEntry)
        {
            return timeEntry.LogoffTime != DateTime.MinValue;
        }

        /// <summary>
        /// Maps usage types to one-letter codes; Default and any unlisted type give an empty
        /// string.
        /// </summary>
        public static string ToTimeEntryUsage(this TimeEntryType type)
        {
            var s = ""; //Arbeit
            switch (type)
            {
                case TimeEntryType.WorkTime:
                    s = "";
                    break;
                case TimeEntryType.OfficialBankHoliday:
                    s = "F";
                    break;
                case TimeEntryType.Sickness:
                    s = "U";
                    break;
                case TimeEntryType.Leave:
                    s = "K";
                    break;
                case TimeEntryType.SpecialLeave:
                    s = "S";
                    break;
                case TimeEntryType.TakeOvertime:
                    s = "B";
                    break;
                case TimeEntryType.Correction:
                    s = "X";
                    break;
                case TimeEntryType.Demitted:
                    s = "O";
                    break;
                case TimeEntryType.Continued:
                    s = "C";
                    break;
                case TimeEntryType.Refused:
                    s = "R";
                    break;
            }
            return s;
        }

        /// <summary>
        /// The reverse mapping accepts both "O" and "Ü" for Demitted; unknown codes fall back to
        /// Default.
        /// </summary>
        public static TimeEntryType ToTimeEntryType(string usage)
        {
            switch (usage)
            {
                case "":
                    return TimeEntryType.WorkTime;
                case "F":
                    return TimeEntryType.OfficialBankHoliday;
                case "U":
                    return TimeEntryType.Sickness;
                case "K":
                    return TimeEntryType.Leave;
                case "S":
                    return TimeEntryType.SpecialLeave;
                case "B":
                    return TimeEntryType.TakeOvertime;
                case "X":
                    return TimeEntryType.Correction;
                case "C":
                    return TimeEntryType.Continued;
                case "O":
                    return TimeEntryType.Demitted;
                case "Ü":
                    return TimeEntryType.Demitted;
                case "R":
                    return TimeEntryType.Refused;
                default:
                    return TimeEntryType.WorkTime;
            }
        }
    }
}
