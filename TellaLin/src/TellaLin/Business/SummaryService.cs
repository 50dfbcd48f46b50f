/*
 * Rebuilds monthly Summary rows for each user and carries a running overtime total from month to
 * month. Target hours come from the user's weekday work model. Everything runs in one transaction
 * that commits only after every user is done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.SummaryService;

namespace TellaLin.Business
{
    public class SummaryService : ServiceBase, ISummaryService
    {
        /// <summary>
        /// Computes each month of each user, from the month of the user's first entry (or of since) to the
        /// current month; without force, months that have a summary keep it.
        /// </summary>
        public void ReCalculateAllSummaries(ITellaLinConnection connection, List<Guid> userIds, DateTime? since, bool force)
        {
            using (var transaction = new Transaction(this, connection))
            {
                var mapper = transaction.Mapper;
                foreach (var userId in userIds)
                {
                    var entries = mapper.Query<TimeEntry>().Where(e => e.UserId == userId).ToList();
                    var model = WorkModelDay.HoursByWeekday(mapper, userId);
                    // ToDictionary by Date throws if a user has two summaries with the same Date.
                    var stored = mapper.Query<Summary>().Where(s => s.UserId == userId).ToDictionary(s => s.Date);
                    // A user without time entries is skipped even when since is given, and none of
                    // that user's summaries change.
                    if (!entries.Any())
                        continue;
                    var month = (since ?? entries.Min(e => e.LogonTime)).FirstDateInMonth();
                    // The running total starts from the latest stored summary before the first
                    // month computed, or from 0 when there is none.
                    var totalOvertime = stored.Values.Where(s => s.Date < month).OrderBy(s => s.Date).LastOrDefault()?.TotalOvertime100 ?? 0;
                    for (; month <= TimeHelper.Today; month = month.AddMonths(1))
                    {
                        if (!stored.TryGetValue(month, out var summary))
                            summary = new Summary { UserId = userId, Date = month };
                        else if (!force)
                        {
                            // A kept summary still passes its total on, so later recomputed months
                            // continue from it.
                            totalOvertime = summary.TotalOvertime100;
                            continue;
                        }
                        // Entries count in the month of their logon, so an entry that starts late
                        // on a month's last day stays in that month.
                        var inMonth = entries.Where(e => e.LogonTime.FirstDateInMonth() == month).ToList();
                        summary.WorkTime100 = inMonth.Sum(e => e.WorkTime100);
                        summary.BreakTime100 = inMonth.Sum(e => e.BreakTime100);
                        // Target time adds the model's hours for each calendar day. With 8 hours
                        // Monday to Friday and a month of 22 weekdays it is 176, and 180 worked
                        // hours then give 4 overtime.
                        summary.TargetTime100 = Enumerable.Range(0, DateTime.DaysInMonth(month.Year, month.Month))
                            .Sum(d => model.TryGetValue(month.AddDays(d).DayOfWeek, out var hours) ? hours : 0);
                        summary.Overtime100 = summary.WorkTime100 - summary.TargetTime100;
                        summary.TotalOvertime100 = totalOvertime += summary.Overtime100;
                        summary.LeaveDays = inMonth.Where(e => e.Usage == TimeEntryType.Leave).Sum(e => TimeEntryHelper.CalculateDays(e, false));
                        summary.SickDays = inMonth.Where(e => e.Usage == TimeEntryType.Sickness || e.Usage == TimeEntryType.SicknessNotPaid).Sum(e => TimeEntryHelper.CalculateDays(e, false));
                        mapper.FlatSave(summary);
                    }
                }
                transaction.Commit();
            }
        }
    }
}
