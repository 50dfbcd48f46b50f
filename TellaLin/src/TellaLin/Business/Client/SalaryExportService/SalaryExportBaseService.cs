using PrilaVia.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Enums.Users;
using TellaLin.UIDataModel.Datev;

namespace TellaLin.Business.Client.SalaryExportService
{
    public class SalaryExportBaseService
    {
        /// <summary>
        /// Converts a SummaryDto to a semantic list of <see cref="CostCenterEntry"/>s.
        /// </summary>
        public List<CostCenterEntry> MapSalaryToCostCenterEntries(SalaryExportDto salaryExport, IEnumerable<IReportSummary> summaries)
        {
            // The guard covers only salaryExport. summaries is used without a null check.
            if (salaryExport == null)
            {
                throw new ArgumentNullException(nameof(salaryExport));
            }

            // Only fixed-contract users with a personnel number and a positive salary produce a
            // line. A null summaries argument throws inside the LINQ call.
            return summaries.Where(up => up.WorkContract == WorkContract.Fixed && up.Salary > 0.0 && !string.IsNullOrEmpty(up.PersonnelNumber))
                .Select(us => new CostCenterEntry(
                    // Leistung der Kostenstelle immer "Leere Kst./Zentrale"
                    string.Empty,
                    salaryExport.FixedSalaryTypeNo,
                    us.PersonnelNumber,
                    us.Salary))
                .ToList();
        }

        /// <summary>
        /// Converts a SummaryDto to a semantic list of <see cref="CostCenterEntry"/>s.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown if <paramref name="summaries"/> does not contain a valid summary for a month.
        /// </exception>
        public List<CostCenterEntry> MapSummaryToCostCenterEntries(SalaryExportDto salaryExport,
            IEnumerable<IReportSummary> summaries, bool isForecast)
        {
            if (salaryExport == null)
            {
                throw new ArgumentNullException(nameof(salaryExport));
            }

            // A null input is treated as empty. Materializing once avoids enumerating the caller's
            // sequence again for every filter below.
            summaries = (summaries ?? new List<ReportSummaryDto>()).ToList();
            // All summaries must fall in one calendar month. An empty input passes, because zero
            // distinct months is not more than one.
            if (summaries.Select(t => t.Date.FirstDateInMonth()).Distinct().Count() > 1)
            {
                throw new ArgumentOutOfRangeException(nameof(summaries), "Summaries must be from the same date");
            }

            // Do not export users without personnel no.
            summaries = summaries.Where(up => !string.IsNullOrEmpty(up.PersonnelNumber));

            // Summaries paid by wage
            var summariesAsWages = summaries
                .Where(up => up.WorkContract == WorkContract.Fixed || up.WorkContract == WorkContract.Temporary || up.WorkContract == WorkContract.FixedMinijob)
                .ToList();

            // Summaries whose sickness and leave are exported separately
            var summariesNotPaidBySickLeave = summariesAsWages
                .Where(up => up.WorkContract == WorkContract.Temporary || up.WorkContract == WorkContract.FixedMinijob).ToList();

            // Summaries of temporary employees
            var summariesAsWagesOfTemps = summariesAsWages
                .Where(up => up.WorkContract == WorkContract.Temporary).ToList();

            // Negative overtime without paid time
            var paidTemporaryEntries = summariesNotPaidBySickLeave
                .Where(s => s.PaidTime == null)
                .Select(s => new CostCenterEntry(
                    // Leistung der Kostenstelle immer "Leere Kst./Zentrale"
                    string.Empty,
                    s.DefaultHourlyWageTypeNo ?? salaryExport.HourlyWageTypeNo,
                    s.PersonnelNumber,
                    -s.Overtime,
                    s.HourlyWage))
                .ToList();

            // Sickness
            var paidSickEntries = summariesNotPaidBySickLeave
                .Select(s => new CostCenterEntry(
                    // Leistung der Kostenstelle immer "Leere Kst./Zentrale"
                    string.Empty,
                    salaryExport.SicknessTypeNo,
                    s.PersonnelNumber,
                    s.PaidSick))
                .ToList();

            // Leave
            var paidLeaveEntries = summariesNotPaidBySickLeave
                .Select(s => new CostCenterEntry(
                    // Leistung der Kostenstelle immer "Leere Kst./Zentrale"
                    string.Empty,
                    salaryExport.LeaveTypeNo,
                    s.PersonnelNumber,
                    s.PaidLeave))
                .ToList();

            // Special Leave
            var paidSpecialLeaveEntries = summariesNotPaidBySickLeave
                .Select(s => new CostCenterEntry(
                    // Leistung der Kostenstelle immer "Leere Kst./Zentrale"
                    string.Empty,
                    salaryExport.SpecialLeaveTypeNo,
                    s.PersonnelNumber,
                    s.SpecialLeave))
                .ToList();

            // Bank holiday reported in hours
            var bankHolidayInHoursEntries = summariesAsWagesOfTemps
                .Select(s => new CostCenterEntry(
                    // Leistung der Kostenstelle ist immer Leere Kst./Zentrale
                    string.Empty,
                    s.DefaultHourlyWageTypeNo ?? salaryExport.HourlyWageTypeNo,
                    s.PersonnelNumber,
                    s.PaidBankHoliday,
                    s.HourlyWage))
                .ToList();

            // Paid overtime, not for forecasts
            var paidOvertimeEntries = isForecast ? new List<CostCenterEntry>() : summariesAsWages
                .Where(s => s.DecreasePaidTime == 0)
                .Select(s => new CostCenterEntry(
                    // Leistung der Kostenstelle immer "Leere Kst./Zentrale"
                    string.Empty,
                    salaryExport.PaidOvertimeTypeNo,
                    s.PersonnelNumber,
                    s.PaidOvertime,
                    s.HourlyWage))
                .ToList();

            // Decreased paid time
            var decreasedPaidTimeEntries = summariesAsWages.Select(s => new CostCenterEntry(
                // Leistung der Kostenstelle ist immer Leere Kst./Zentrale
                string.Empty,
                s.DefaultHourlyWageTypeNo ?? salaryExport.HourlyWageTypeNo,
                s.PersonnelNumber,
                -s.DecreasePaidTime,
                s.HourlyWage))
                .ToList();

            // Difference between overtime and calculated overtime
            var overtimeDifferenceEntries = summariesNotPaidBySickLeave.Select(s => new CostCenterEntry(
                // Leistung der Kostenstelle ist immer Leere Kst./Zentrale
                string.Empty,
                s.DefaultHourlyWageTypeNo ?? salaryExport.HourlyWageTypeNo,
                s.PersonnelNumber,
                s.Overtime - s.CalculatedOvertime,
                s.HourlyWage))
                .ToList();

            // Unpaid Work
            var unpaidWorkEntries = summariesNotPaidBySickLeave
                .Where(s => s.PaidTime.HasValue)
                .Select(s => new CostCenterEntry(
                    // Leistung der Kostenstelle immer "Leere Kst./Zentrale"
                    string.Empty,
                    s.DefaultHourlyWageTypeNo ?? salaryExport.HourlyWageTypeNo,
                    s.PersonnelNumber,
                    -s.UnpaidTime,
                    s.HourlyWage))
                .ToList();

            // Each list contributes one line per summary even when its hours are zero, so callers
            // get a fixed number of lines per person. The order is kept as listed, and changing it
            // reorders the export output.
            return paidTemporaryEntries
                .Concat(paidSickEntries)                                                // Krankenstand
                .Concat(paidLeaveEntries)                                               // Urlaub
                .Concat(paidSpecialLeaveEntries)                                        // Sonderurlaub
                .Concat(bankHolidayInHoursEntries)                                      // Feiertag in Stunden
                .Concat(paidOvertimeEntries)                                            // Bezahlte Überstunden
                .Concat(overtimeDifferenceEntries)
                .Concat(decreasedPaidTimeEntries)
                .Concat(unpaidWorkEntries)                                              // Unbezahlte Zeit
                .ToList();
        }

        /// <summary>
        /// Converts a list of <see cref="IReportTimeEntry"/> and a list of <see cref="IReportSummary"/> to a semantic list of <see cref="CostCenterEntry"/>s.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown if <paramref name="timeEntries"/> does not lie within a single month,
        /// or <paramref name="summaries"/> does not match the users inside <paramref name="timeEntries"/>.
        /// </exception>
        public List<CostCenterEntry> MapWorkToCostCenterEntries(SalaryExportDto salaryExport, IEnumerable<IReportTimeEntry> timeEntries, IEnumerable<IReportSummary> summaries)
        {
            if (salaryExport == null)
            {
                throw new ArgumentNullException(nameof(salaryExport));
            }

            // Null inputs are treated as empty. The lists are materialized so the checks and the
            // join below enumerate them only once.
            timeEntries = (timeEntries ?? new List<ReportTimeEntryDto>()).ToList();
            summaries = (summaries ?? new List<ReportSummaryDto>()).ToList();

            // All time entries must lie in one month, compared by the first day of that month.
            // This means the same month in different years is also rejected.
            if (timeEntries.Select(t => t.LogonTime.FirstDateInMonth()).Distinct().Count() > 1)
            {
                throw new ArgumentOutOfRangeException(nameof(timeEntries), "Time entries must be within a single month");
            }

            // Compares distinct users in the time entries with the distinct users that also have a
            // summary. Example: entries for users 1, 2 and 3 with summaries only for 1 and 2 give
            // 3 against 2 and throw. Extra summaries for users without entries do not fail.
            if (timeEntries.Select(t => t.UserId).Distinct().Count() !=
                timeEntries.Join(summaries, t => t.UserId, up => up.UserId, (t, up) => up).Select(up => up.UserId).Distinct().Count())
            {
                throw new ArgumentOutOfRangeException(nameof(summaries), "Missing referenced user profiles");
            }

            // Do not export users without personnel no.
            timeEntries = timeEntries.Where(up => !string.IsNullOrEmpty(up.PersonnelNumber));

            // Which summaries are paid by wage
            summaries = summaries.Where(up => up.WorkContract == WorkContract.Temporary || up.WorkContract == WorkContract.Freelancer || up.WorkContract == WorkContract.FixedMinijob);
            // Entries with no worked hours produce no line. The same filter runs again in the
            // surcharge mapping, so both exports see the same set of entries.
            timeEntries = timeEntries.Where(te => te.Worktime100 > 0.0);

            // The join is keyed on user, month and year, so a time entry only meets the summary of
            // its own month. Users whose contract is not Temporary, Freelancer or FixedMinijob
            // drop out here because their summaries were filtered above.
            var queryReadyForExport = timeEntries.Join(
                summaries,
                t => new { t.UserId, Month = t.LogonTime.Month, Year = t.LogonTime.Year },
                s => new { s.UserId, Month = s.Month, Year = s.Year },
                (t, s) => new { Time = t, User = s });

            var allEntries = queryReadyForExport.Select(t =>
            {
                var costCenter = t.Time.CostCenter;
                string hourlyWageType;

                // In case a work type is defined it takes precedence
                if (!string.IsNullOrWhiteSpace(t.Time.WorkTypeNo))
                {
                    // A work type given on the time entry overrides every wage type taken from the
                    // contract.
                    hourlyWageType = t.Time.WorkTypeNo;
                }

                // other contracts without a work type use the temporary wage type
                else if (t.User.WorkContract != WorkContract.Temporary &&
                        t.User.WorkContract != WorkContract.FixedMinijob)
                {
                    // This branch is reached only by Freelancer users, since the join keeps just
                    // Temporary, Freelancer and FixedMinijob.
                    hourlyWageType = salaryExport.TemporaryHourlyWageTypeNo;
                }

                // user's default hourly wage type
                else
                {
                    // A user's default wage type overrides the export-wide hourly wage type.
                    hourlyWageType = t.User.DefaultHourlyWageTypeNo ?? salaryExport.HourlyWageTypeNo;
                }

                return new CostCenterEntry(
                    costCenter,
                    hourlyWageType,
                    t.User.PersonnelNumber,
                    t.Time.Worktime100,
                    t.User.HourlyWage);
            }).ToList();

            return allEntries;
        }

        /// <summary>
        /// Converts surcharged work which are set for entity as true, 
        /// only true for work day within the month range given
        /// to a semantic list of <see cref="CostCenterEntry"/>s.
        /// </summary>
        public List<CostCenterEntry> MapSurchargedWorkToCostCenterEntries(SalaryExportDto salaryExport, IEnumerable<IReportTimeEntry> timeEntries, IEnumerable<IReportDailySummary> specialTimes)
        {
            // Unlike the other mappings, this method has no null check for its arguments. A null
            // salaryExport or a null sequence throws on first use.
            var totalEntries = new List<CostCenterEntry>();

            timeEntries = timeEntries.Where(t => !string.IsNullOrEmpty(t.PersonnelNumber));
            specialTimes = specialTimes.Where(t => !string.IsNullOrEmpty(t.PersonnelNumber));

            // Hours are summed per cost center and personnel number. Each configured surcharge
            // type adds one line per group, even when that group's surcharge sum is zero.
            var timeEntryAggregation = timeEntries
                .Where(te => te.Worktime100 > 0.0)
                .GroupBy(te => new { te.CostCenter, te.PersonnelNumber })
                .ToList();

            // Daily overtime has no cost center, so it is grouped only by personnel number and
            // exported against the empty cost center.
            var specialTimesAggregation = specialTimes.GroupBy(te => new { te.PersonnelNumber }).ToList();

            var nightShiftTypeCoreNo = salaryExport.NightShiftCoreTypeNo;
            // If no separate core-time night type is configured, core-time night hours are booked
            // under the general night type. When both are unset, no night lines are written at
            // all.
            if (string.IsNullOrEmpty(nightShiftTypeCoreNo))
            {
                nightShiftTypeCoreNo = salaryExport.NightShiftTypeNo;
            }

            // With the fallback above, when only NightShiftTypeNo is set, each group gets two
            // lines with that same type: one summing core-time hours and one summing all night
            // hours.
            if (!string.IsNullOrEmpty(nightShiftTypeCoreNo))
            {
                totalEntries.AddRange(timeEntryAggregation.Select(entry =>
                    new CostCenterEntry(entry.Key.CostCenter, nightShiftTypeCoreNo, entry.Key.PersonnelNumber, entry.Sum(t => t.NightSurchargeCoretime100))));
            }

            // A wage type left empty in the export settings turns off the matching surcharge, and
            // the same rule applies to each block below.
            var nightShiftTypeNo = salaryExport.NightShiftTypeNo;
            if (!string.IsNullOrEmpty(nightShiftTypeNo))
            {
                totalEntries.AddRange(timeEntryAggregation.Select(entry =>
                        new CostCenterEntry(entry.Key.CostCenter, nightShiftTypeNo, entry.Key.PersonnelNumber, entry.Sum(t => t.NightSurchargeTime100))));
            }

            var amWorkTypeNo = salaryExport.SaturdayWorkAmTypeNo;
            if (!string.IsNullOrEmpty(amWorkTypeNo))
            {
                totalEntries.AddRange(timeEntryAggregation.Select(entry =>
                    new CostCenterEntry(entry.Key.CostCenter, amWorkTypeNo, entry.Key.PersonnelNumber, entry.Sum(t => t.SaturdayWorktimeAm100))));
            }

            var pmWorkTypeNo = salaryExport.SaturdayWorkPmTypeNo;
            if (!string.IsNullOrEmpty(pmWorkTypeNo))
            {
                totalEntries.AddRange(timeEntryAggregation.Select(entry =>
                    new CostCenterEntry(entry.Key.CostCenter, pmWorkTypeNo, entry.Key.PersonnelNumber, entry.Sum(t => t.SaturdayWorktimePm100))));
            }

            var sundayWorkTypeNo = salaryExport.SundayWorkTypeNo;
            if (!string.IsNullOrEmpty(sundayWorkTypeNo))
            {
                totalEntries.AddRange(timeEntryAggregation.Select(entry =>
                    new CostCenterEntry(entry.Key.CostCenter, sundayWorkTypeNo, entry.Key.PersonnelNumber, entry.Sum(t => t.SundayWorktime100))));
            }

            var officialBankHolidayTypeNo = salaryExport.OfficialBankHolidayTypeNo;
            if (!string.IsNullOrEmpty(officialBankHolidayTypeNo))
            {
                totalEntries.AddRange(timeEntryAggregation.Select(entry =>
                    new CostCenterEntry(entry.Key.CostCenter, officialBankHolidayTypeNo, entry.Key.PersonnelNumber, entry.Sum(t => t.PublicHolidayWorktime100))));
            }

            var overtimeTypeNo = salaryExport.OvertimeTypeNo;
            if (!string.IsNullOrEmpty(overtimeTypeNo))
            {
                totalEntries.AddRange(specialTimesAggregation.Select(entry =>
                    new CostCenterEntry(string.Empty, overtimeTypeNo, entry.Key.PersonnelNumber, entry.Sum(t => t.DailySurchargedOvertime))));
            }

            // On-call time is not filtered by Worktime100, so pure on-call entries with no work
            // hours still count. The grouping includes the entry's own type number, which gives
            // one line per distinct type.
            var onCallServiceTimes = timeEntries.Where(te => te.IsOnCallService)
                .GroupBy(te => new { te.CostCenter, te.PersonnelNumber, te.OtherTypeNo }).ToList();

            totalEntries.AddRange(onCallServiceTimes.Select(entry =>
                new CostCenterEntry(
                    entry.Key.CostCenter,
                    string.IsNullOrWhiteSpace(entry.Key.OtherTypeNo) ? salaryExport.OnCallServiceTypeNo : entry.Key.OtherTypeNo,
                    entry.Key.PersonnelNumber,
                    entry.Sum(t => t.OnCallService100))));

            return totalEntries;
        }
    }
}
