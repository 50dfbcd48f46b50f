/*
 * Builds LocalReport objects for time, working, sick, anonymized, project-time and summary
 * reports, and writes a rendered report to an Excel file. CreateReport makes the report object,
 * InitializeReport fills it, and ExportToExcel renders a filled report. InitializeReport first
 * narrows the caller's filterCriteria to the users or projects the current principal may see.
 * GetTimeEntries then loads entries and widens the user and project lists, and GetUsers loads each
 * user with day models. Summary or project data are gathered per report type, and then every type
 * falls through to one shared step that builds the data sources. filterCriteria, userIds, projects
 * and workModels are changed in place by the helpers and handed on, so the order of calls in
 * InitializeReport matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Security;
using System.Threading;
using Microsoft.Reporting.WinForms;
using TellaLin.Business;
using TellaLin.UIDataModel;
using TellaLin.Utils;
using TellaLin.Reports;
using PrilaVia.Model.PublicHolidays;
using PrilaVia.Utils;
using TellaLin.ClientInterfaces.Core;
using TellaLin.Dao;
using TellaLin.Dao.Core;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.Customers;
using TellaLin.Enums.Projects;
using TellaLin.Enums.Settings;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.HolidayService;
using TellaLin.Interfaces.UserService;
using TellaLin.Model.AppSettings;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.UIDataModel.Reports;
using TellaLin.UIDataModel.Settings;
using TellaLin.Xtras.ReportService.Proxy;
using TellaLin.Enums.TimeEntries;
using TellaLin.Business.Client;

namespace TellaLin.Xtras.ReportService
{
    public class ReportService : ClientServiceBase, IReportService, ITellaLinService
    {
        /// <summary>
        /// Returns a fresh LocalReport with no definition or data sources loaded yet;
        /// InitializeReport loads both into it.
        /// </summary>
        public LocalReport CreateReport()
        {
            var report = new LocalReport();
            // The permission set is given to the report's sandbox AppDomain here, before
            // InitializeReport loads any definition into this object.
            report.SetBasePermissionsForSandboxAppDomain(new PermissionSet(PermissionState.Unrestricted));
            return report;
        }

        /// <summary>
        /// Fills the given report for reportElement.Type, and throws ArgumentOutOfRangeException
        /// for any other type before loading data. filterCriteria is changed along the way: its
        /// user and project filters are set from the resolved lists, and with an Unknown time frame
        /// its logon and logoff times are taken from the loaded entries. All data sources are
        /// cleared and re-added, so the report object can be filled again.
        /// </summary>
        public void InitializeReport(ITellaLinConnection connection, ReportElement reportElement, LocalReport report, ITimeEntryFilter filterCriteria)
        {
            using (new ProfileRegion("InitializeReport"))
            {
                var summaries = new List<ISummary>();
                var dailyBasedSummaries = new List<IDailyBasedSummary>();
                // Work models keyed by user id and the summary's Date; only GetSummaryData fills
                // this, so it stays empty for Time, ProjectTimes and Summary reports.
                var workModels = new Dictionary<Tuple<Guid, DateTime>, IWorkModel>();
                var holidayService = Factory.HolidayService;

                var userIds = new List<Guid>();
                var projects = new List<IProject>();
                // Picks the starting user or project list. User-based types ask for authorized
                // users; the anonymized type passes true so the group-leader restriction is not
                // applied; project-based types take their users from the members of the allowed
                // projects.
                switch (reportElement.Type)
                {
                    case ReportType.Time:
                    case ReportType.Working:
                    case ReportType.Sick:
                        userIds = AdjustFilterForUserBasedReports(connection, filterCriteria, false);
                        break;
                    case ReportType.Anonymized:
                        userIds = AdjustFilterForUserBasedReports(connection, filterCriteria, true);
                        break;
                    case ReportType.ProjectTimes:
                        projects = AdjustFilterForProjectBasedReports(connection, filterCriteria, ref userIds);
                        break;
                    case ReportType.Summary:
                        projects = AdjustFilterForProjectBasedReports(connection, filterCriteria, ref userIds);
                        if (filterCriteria.FilterUsers)
                        {
                            // Join keeps only project users that also appear in the user filter,
                            // in the order of userIds. Example: userIds [A, B, C] and
                            // FilteredUsers [C, A] give [A, C]; a user listed twice in
                            // FilteredUsers would appear twice.
                            userIds = userIds.Join(filterCriteria.FilteredUsers, u => u, fu => fu.UserId, (u, fu) => u).ToList();
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                List<ReportProject> statistics = null;
                List<ReportDailyProjectTime> dailyProjectStats = null;
                List<ITask> commonTasks = null;
                List<ITimeEntryRangeProjection> rangeProjections;
                List<IUser> users;
                Dictionary<Guid, UserData> userDatas;

                // After this call, projects holds the projects authorized for the current user
                // plus any project referenced by an entry, userIds also holds every entry's user,
                // and filterCriteria carries both lists as its filters.
                var timeEntries = GetTimeEntries(connection, filterCriteria, ref userIds, ref projects, ref commonTasks, out rangeProjections);

                // With an Unknown time frame the reporting range becomes the span of the loaded
                // entries, from the earliest logon to the latest logoff. GetUsers and
                // GetSummaryData read this range later, so it has to be set before they run.
                if (timeEntries != null && timeEntries.Any() && filterCriteria.TimeFrame == TimeEntrySearchTimeFrame.Unknown)
                {
                    filterCriteria.LogonTime = timeEntries.Min(te => te.LogonDate);
                    filterCriteria.LogoffTime = timeEntries.Max(te => te.LogoffDate);
                }

                // rangeProjections is completed here with one entry per user, so the holiday
                // dictionary built below covers every user in userIds.
                GetUsers(connection, userIds, filterCriteria, ref rangeProjections, out users, out userDatas);

                // Each type gathers its own data and then jumps to the Time case, whose block
                // builds the data sources shared by all types. C# does not care where the default
                // label sits, so placing it before Time changes nothing.
                switch (reportElement.Type)
                {
                    case ReportType.ProjectTimes:
                    case ReportType.Summary:
                        // summaries keeps the empty list created above for this path, so the
                        // summary and daily-summary sources are added as empty lists.
                        GetProjectSpecificData(connection, filterCriteria, projects, users, out statistics, out dailyProjectStats);
                        goto case ReportType.Time;

                    case ReportType.Working:
                    case ReportType.Sick:
                        // Only Sick asks for daily summaries; Working gets null
                        // dailyBasedSummaries, so its DailySummaries source is an empty list.
                        GetSummaryData(connection, filterCriteria, userIds, workModels, reportElement.Type == ReportType.Sick, out summaries, out dailyBasedSummaries);
                        goto case ReportType.Time;

                    case ReportType.Anonymized:
                        GetSummaryData(connection, filterCriteria, userIds, workModels, true, out summaries, out dailyBasedSummaries);
                        // The stubs replace the loaded values only after all real summaries and
                        // work models exist, so the steps that follow see only the reduced values.
                        AnonymizeSummaryData(ref summaries, ref dailyBasedSummaries, ref workModels);
                        goto case ReportType.Time;

                    default:
                        throw new ArgumentOutOfRangeException("reportElement");

                    case ReportType.Time:
                        var reportCustomers = GetReportCustomers(connection, timeEntries);
                        // Bank holidays are fetched per user over that user's projection range.
                        // ToDictionary keys by UserId, so two projections for the same user would
                        // throw an ArgumentException here.
                        var reportHolidays = rangeProjections.ToDictionary(rangeProjection => rangeProjection.UserId, rangeProjection => holidayService.GetBankHolidays(connection, rangeProjection.UserId, rangeProjection.LogonTime, rangeProjection.LogoffTime));
                        var reportTimeEntries = GetReportTimeEntries(timeEntries, reportCustomers, userDatas, projects, commonTasks, reportHolidays);
                        var reportSummaries = new List<ReportSummary>();

                        if (summaries != null)
                        {
                            reportSummaries = GetReportSummaries(connection, userDatas, summaries, workModels);
                        }

                        var reportUsers = users.Select(user => new ReportUser(user)).ToList();
                        var reportDailySummaries = GetReportDailySummaries(dailyBasedSummaries, reportSummaries, workModels);

                        // The definitions must be loaded before GetParameters, because the
                        // parameter list comes from the loaded definition.
                        report.LoadReportDefinition(ReportsFactory.GetReport(reportElement));
                        foreach (var subReport in ReportsFactory.GetSubReports(reportElement))
                        {
                            report.LoadSubreportDefinition(subReport.Key, subReport.Value);
                        }

                        var clientSettings = ClientFactory.GalreTroGuiProvider.LoadRegGalreTroSettings();
                        // Each parameter is set only when the loaded definition declares it, so
                        // the same code serves definitions with different parameter sets.
                        var reportParameterInfo = report.GetParameters().FirstOrDefault(rp => rp.Name == "ViewingSystem");
                        if (reportParameterInfo != null)
                        {
                            report.SetParameters(new ReportParameter("ViewingSystem", clientSettings.ViewingSystem.ToString()));
                        }

                        // DateTime.MinValue means the filter has no bound; that side then gets an
                        // empty string. Otherwise the date part is printed in the current
                        // culture's short date format.
                        var rStart = filterCriteria.LogonTime == DateTime.MinValue ? (DateTime?)null : filterCriteria.LogonTime.Date;
                        var rEnd = filterCriteria.LogoffTime == DateTime.MinValue ? (DateTime?)null : filterCriteria.LogoffTime.Date;
                        reportParameterInfo = report.GetParameters().FirstOrDefault(rp => rp.Name == "ReportingStart");
                        if (reportParameterInfo != null)
                        {
                            report.SetParameters(new ReportParameter("ReportingStart", rStart.HasValue ? rStart.Value.ToShortDateString() : String.Empty));
                        }

                        reportParameterInfo = report.GetParameters().FirstOrDefault(rp => rp.Name == "ReportingEnd");
                        if (reportParameterInfo != null)
                        {
                            report.SetParameters(new ReportParameter("ReportingEnd", rEnd.HasValue ? rEnd.Value.ToShortDateString() : String.Empty));
                        }

                        var clientSettingsForRoundingValue = ClientFactory.GalreTroGuiProvider.LoadRegGalreTroSettings();

                        reportParameterInfo = report.GetParameters().FirstOrDefault(rp => rp.Name == "ReportFooter");
                        // The footer is set only when the definition has the parameter and the
                        // settings could be loaded.
                        if (reportParameterInfo != null && clientSettingsForRoundingValue != null)
                        {
                            report.SetParameters(new ReportParameter("ReportFooter", clientSettingsForRoundingValue.ReportFooter));
                        }

                        // Each ReportDataSource name has to match a dataset name in the loaded
                        // definition for the report to bind it.
                        report.DataSources.Clear();
                        // The anonymized report gets only daily summaries, so time entries, user
                        // records, project statistics and monthly summaries never reach it.
                        if (reportElement.Type != ReportType.Anonymized)
                        {
                            if (reportTimeEntries != null)
                            {
                                report.DataSources.Add(new ReportDataSource("TimeEntries", reportTimeEntries));
                            }
                            report.DataSources.Add(new ReportDataSource("Users", reportUsers));
                            if (statistics != null)
                            {
                                report.DataSources.Add(new ReportDataSource("Projects", statistics));
                            }
                            if (reportSummaries != null)
                            {
                                report.DataSources.Add(new ReportDataSource("Summaries", reportSummaries));
                            }
                            if (reportDailySummaries != null)
                            {
                                report.DataSources.Add(new ReportDataSource("DailySummaries", reportDailySummaries));
                            }
                            if (dailyProjectStats != null)
                            {
                                report.DataSources.Add(new ReportDataSource("ProjectTimes", dailyProjectStats));
                            }
                        }
                        else
                        {
                            if (reportDailySummaries != null)
                            {
                                report.DataSources.Add(new ReportDataSource("DailySummaries", reportDailySummaries));
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Swaps every summary, daily summary and work model for a stub holding only ids, dates and
        /// coarse values, and writes the new collections back through the ref parameters. Monthly
        /// summaries keep just user, month, year, district and country. Daily values become day
        /// fractions: 1 when at least the estimated time, 0.5 when at least half of it, otherwise
        /// 0.
        /// </summary>
        private void AnonymizeSummaryData(ref List<ISummary> summaries, ref List<IDailyBasedSummary> dailyBasedSummaries, ref Dictionary<Tuple<Guid, DateTime>, IWorkModel> workModels)
        {
            summaries = summaries.Select(s => (ISummary)new SummaryStub()
            {
                UserId = s.UserId,
                Month = s.Month,
                Year = s.Year,
                DistrictId = s.DistrictId,
                CountryId = s.CountryId,
            }).ToList();

            // Example with 8 estimated hours: worktime 8 gives 1, 5 gives 0.5 (5 is at least 4), 3
            // gives 0. With 0 estimated hours the estimate becomes 0 and any value of 0 or more
            // becomes 1. Usage is copied unchanged.
            dailyBasedSummaries = dailyBasedSummaries.Select(s => (IDailyBasedSummary)new DailyBasedSummaryStub()
            {
                UserId = s.UserId,
                Date = s.Date,
                EstimatedWorktime = s.EstimatedWorktime > 0 ? 1 : 0,
                Worktime = s.Worktime >= s.EstimatedWorktime ? 1 : s.Worktime >= (s.EstimatedWorktime / 2) ? 0.5 : 0,
                Overtime = s.Overtime >= s.EstimatedWorktime ? 1 : s.Overtime >= (s.EstimatedWorktime / 2) ? 0.5 : 0,
                Sick = s.Sick >= s.EstimatedWorktime ? 1 : s.Sick >= (s.EstimatedWorktime / 2) ? 0.5 : 0,
                TakenOvertime = s.TakenOvertime >= s.EstimatedWorktime ? 1 : s.TakenOvertime >= (s.EstimatedWorktime / 2) ? 0.5 : 0,
                Leave = s.Leave >= s.EstimatedWorktime ? 1 : s.Leave >= (s.EstimatedWorktime / 2) ? 0.5 : 0,
                Breaktime = s.Breaktime >= s.EstimatedWorktime ? 1 : s.Breaktime >= (s.EstimatedWorktime / 2) ? 0.5 : 0,
                Usage = s.Usage,
            }).ToList();

            // The original keys are kept, so later lookups by user id and date still find the stub
            // models.
            workModels = workModels.Select(wm => new
            {
                key = wm.Key,
                value = (IWorkModel)new WorkModelStub()
                {
                    // Each day keeps its HasToWork flag, and its work time becomes 1 on working
                    // days and 0 otherwise.
                    ValidSince = wm.Value.ValidSince,
                    WorkdaysPerWeek = wm.Value.WorkdaysPerWeek,
                    HoursPerWeek = wm.Value.WorkdaysPerWeek,
                    Monday = new WorkdayStub()
                    {
                        HasToWork = wm.Value.Monday.HasToWork,
                        WorkTime = wm.Value.Monday.HasToWork ? 1 : 0,
                    },
                    Tuesday = new WorkdayStub()
                    {
                        HasToWork = wm.Value.Tuesday.HasToWork,
                        WorkTime = wm.Value.Tuesday.HasToWork ? 1 : 0,
                    },
                    Wednesday = new WorkdayStub()
                    {
                        HasToWork = wm.Value.Wednesday.HasToWork,
                        WorkTime = wm.Value.Wednesday.HasToWork ? 1 : 0,
                    },
                    Thursday = new WorkdayStub()
                    {
                        HasToWork = wm.Value.Thursday.HasToWork,
                        WorkTime = wm.Value.Thursday.HasToWork ? 1 : 0,
                    },
                    Friday = new WorkdayStub()
                    {
                        HasToWork = wm.Value.Friday.HasToWork,
                        WorkTime = wm.Value.Friday.HasToWork ? 1 : 0,
                    },
                    Saturday = new WorkdayStub()
                    {
                        HasToWork = wm.Value.Saturday.HasToWork,
                        WorkTime = wm.Value.Saturday.HasToWork ? 1 : 0,
                    },
                    Sunday = new WorkdayStub()
                    {
                        HasToWork = wm.Value.Sunday.HasToWork,
                        WorkTime = wm.Value.Sunday.HasToWork ? 1 : 0,
                    }
                }
            }).ToDictionary(wm => wm.key, wm => wm.value);
        }

        /// <summary>
        /// Turns each daily summary into a ReportDailySummary linked to its user's monthly
        /// ReportSummary for the same month and year. Days with no matching monthly summary are
        /// dropped. The running overtime of a user's month starts at that month's
        /// PreviousMonthOvertime and grows by each day's overtime, in the order the days arrive.
        /// </summary>
        private static IEnumerable<ReportDailySummary> GetReportDailySummaries(IEnumerable<IDailyBasedSummary> dailyBasedSummaries, List<ReportSummary> reportSummaries, IDictionary<Tuple<Guid, DateTime>, IWorkModel> workModels)
        {
            var reportDailySummaries = new List<ReportDailySummary>();
            var monthlyOvertimes = new Dictionary<string, double>();
            // Null input gives an empty list, never null, so the DailySummaries data source is
            // always added.
            if (dailyBasedSummaries == null) { return reportDailySummaries; }

            foreach (var summary in dailyBasedSummaries)
            {
                var rSummary = reportSummaries.Find(match => match.UserId == summary.UserId && match.Month == summary.Date.Month && match.Year == summary.Date.Year);
                if (rSummary != null)
                {
                    IWorkModel workModel;
                    // TryGetValue leaves workModel null when no model was stored for that user and
                    // date.
                    workModels.TryGetValue(new Tuple<Guid, DateTime>(rSummary.UserId, rSummary.Date), out workModel);

                    var rDailySummary = new ReportDailySummary(rSummary, summary, workModel);
                    // One running total per user, month and year, so a user's totals never mix
                    // across months.
                    var key = rSummary.UserId + "_" + summary.Date.Month + "_" + summary.Date.Year;
                    if(!monthlyOvertimes.ContainsKey(key))
                    {
                        monthlyOvertimes.Add(key, rSummary.PreviousMonthOvertime);
                    }
                    // Example: previous month overtime 10, then days with overtime 1 and -0.5 give
                    // current overtimes 11 and 10.5.
                    monthlyOvertimes[key] = monthlyOvertimes[key] + summary.Overtime;
                    rDailySummary.CurrentOvertime = monthlyOvertimes[key];

                    reportDailySummaries.Add(rDailySummary);
                }
            }
            return reportDailySummaries;
        }

        /// <summary>
        /// Builds one ReportTimeEntry per time entry with its customer, user, project, task, day
        /// model and a holiday flag, skipping entries whose logon date is empty. The client
        /// settings are loaded once and used for every entry.
        /// </summary>
        private static IEnumerable<ReportTimeEntry> GetReportTimeEntries(IEnumerable<ITimeEntry> timeEntries, IDictionary<Guid, ICustomer> timeEntryCustomers, IDictionary<Guid, UserData> userDatas, List<IProject> projects, List<ITask> commonTasks, IDictionary<Guid, List<ITimeEntry>> holidays)
        {
            var clientSettings = ClientFactory.GalreTroGuiProvider.LoadRegGalreTroSettings();
            var rTimeEntries = new List<ReportTimeEntry>();

            foreach (var entry in timeEntries)
            {
                if (entry.LogonDate.IsEmpty())
                {
                    continue;
                }

                ICustomer customer = null;
                if (entry.CustomerId != Guid.Empty)
                {
                    // A customer id missing from the dictionary leaves customer null.
                    timeEntryCustomers.TryGetValue(entry.CustomerId, out customer);
                }

                // An entry whose user has no UserData gets a null user and a null day model.
                var userData = userDatas.ContainsKey(entry.UserId) ? userDatas[entry.UserId] : null;

                var project = projects.FirstOrDefault(p => p.Id == entry.ProjectId);
                // ?? binds tighter than ?:, so when the project is not found the task is null even
                // if a common task has that id; when it is found, the project's own tasks are
                // searched before the common tasks.
                var task = project == null ? null : project.TaskList.FirstOrDefault(t => t.Id == entry.TaskId) ?? commonTasks.FirstOrDefault(t => t.Id == entry.TaskId);

                // The user's day models are indexed by the entry's LogonDate, and a date not in
                // that dictionary throws KeyNotFoundException. The holiday flag is true only when
                // a holiday entry of that user has exactly the same LogonDate.
                var reportTimeEntry = new ReportTimeEntry(clientSettings, entry, userData?.User, project, task, userData?.Workmodels[entry.LogonDate], customer,  clientSettings.ViewingSystem, holidays.ContainsKey(entry.UserId) ? holidays[entry.UserId].Any(holiday => holiday.LogonDate == entry.LogonDate) : false);
                rTimeEntries.Add(reportTimeEntry);
            }

            return rTimeEntries;
        }
        /// <summary>
        /// Loads all customers referenced by the entries in one search and keys them by CustomerId;
        /// null or empty entries give an empty dictionary without calling the service.
        /// </summary>
        private static Dictionary<Guid, ICustomer> GetReportCustomers(ITellaLinConnection connection, List<ITimeEntry> timeEntries)
        {
            var customers = new Dictionary<Guid, ICustomer>();
            if(timeEntries != null && timeEntries.Any())
            {
                var searchcriteria = new CustomerSearchStub()
                {
                    CustomerIds = timeEntries.Where(te => te.CustomerId != Guid.Empty).Select(te => te.CustomerId).ToList()
                };
                // Entries that share a customer repeat its id in the search list; ToDictionary
                // throws if the search returns two customers with the same id.
                customers = Factory.CustomerService.SearchCustomers(connection, searchcriteria).ToDictionary(key => key.CustomerId, value => value);
            }

            return customers;
        }

        /// <summary>
        /// Loads the monthly summaries for the month-aligned reporting range, calculates the months
        /// missing from storage for each authorized user, and stores a work model per user and
        /// summary date in workModels. Summary users are appended to the caller's userIds list.
        /// With getDailyBasedSummary set, daily summaries are loaded per user; otherwise the daily
        /// list is null.
        /// </summary>
        private void GetSummaryData(ITellaLinConnection connection, ITimeEntryFilter filterCriteria, List<Guid> userIds, Dictionary<Tuple<Guid, DateTime>, IWorkModel> workModels, bool getDailyBasedSummary, out List<ISummary> summaries, out List<IDailyBasedSummary> dailyBasedSummaries)
        {
            var searchCriteria = new SummarySearch
            {
                FilterUsers = new List<Guid>(),
                UserId = filterCriteria.UserId,
            };

            // fill users
            foreach (var filteredUser in filterCriteria.FilteredUsers)
            {
                searchCriteria.FilterUsers.Add(filteredUser.Id);
            }
            // An empty user filter means every user.
            searchCriteria.UserFiltering = searchCriteria.FilterUsers.Count == 0 ? UserFiltering.AllUsers : UserFiltering.FilteredUsers;

            // fill dates
            searchCriteria.StartReporting = filterCriteria.LogonTime.FirstDateInMonth();
            // The range is widened to whole months. Example: logon 15 March and logoff 2 May give
            // 1 March to 31 May.
            searchCriteria.EndReporting = filterCriteria.LogoffTime.LastDateInMonth();

            // attention: filterCriteria and SummarySearch have the same values. This is dirty, but no real choice, because old reports cannot be changed.
            // so it's necessary to convert one of the items to another.
            // because the summarySearch-Enum is a subset of the filterCriteria Searchframe, it is allowed to do a just for this purpose parsing
            // This will break, if it will get out of sync
            searchCriteria.TimeFrameFiltering = (TimeFrameFiltering)System.Enum.Parse(typeof(TimeFrameFiltering), filterCriteria.TimeFrame.ToString());

            summaries = Factory.SummaryService.SearchSummaries(connection, searchCriteria);

            var usersInSummaries = GetFilteredUsers(connection, searchCriteria).ToList();

            var newSummaries = new List<ISummary>();

            foreach (var user in usersInSummaries)
            {
                // Start is the first of a month, so stepping by AddMonths stays on day 1. For the
                // range above the loop visits 1 March, 1 April and 1 May.
                for (var date = searchCriteria.StartReporting; date <= searchCriteria.EndReporting; date = date.AddMonths(1))
                {
                    if (!summaries.Any(s => s.Month == date.Month && s.Year == date.Year && s.UserId == user.Id))
                    {
                        // A month the service cannot calculate (null) is simply left out.
                        var summary = Factory.SummaryService.CalculateSummary(connection, user.Id, date.Month, date.Year);
                        if (summary != null) { newSummaries.Add(summary); }
                    }
                }
            }
            summaries.AddRange(newSummaries);
            // The calculated months are put in place: each user's months stay together and in
            // order, as GetReportSummaries needs.
            var userOrder = summaries.Select(s => s.UserId).Distinct().ToList();
            // Example: stored [B-Mar, A-Mar] plus calculated [A-Apr, B-Apr] give the order B-Mar,
            // B-Apr, A-Mar, A-Apr, because B appears first.
            summaries = summaries.OrderBy(s => userOrder.IndexOf(s.UserId)).ThenBy(s => s.Date).ToList();

            foreach (var summary in summaries)
            {
                // Empty user ids are never added, and users already in the list are not repeated.
                if (!summary.UserId.IsEmpty() && !userIds.Contains(summary.UserId))
                {
                    userIds.Add(summary.UserId);
                }
                // The model is fetched for every summary, but when two summaries share a user and
                // date the first model stored is kept.
                var workModel = Factory.WorkModelService.GetWorkModel(connection, summary.UserId, summary.Date);
                var currentKey = new Tuple<Guid, DateTime>(summary.UserId, summary.Date);

                if (!workModels.ContainsKey(currentKey))
                {
                    workModels.Add(currentKey, workModel);
                }
            }

            // Daily summaries cover each user from the first summary's date up to the end of the
            // last summary's month. Users without any summary are skipped.
            if (getDailyBasedSummary)
            {
                dailyBasedSummaries = new List<IDailyBasedSummary>();
                if (summaries.Count > 0)
                {
                    foreach (var uId in usersInSummaries.Select(u => u.Id))
                    {
                        if (summaries.All(s => s.UserId != uId)) { continue; }
                        var minDate = summaries.Where(s => s.UserId == uId).Min(s => s.Date);
                        var maxDate = summaries.Where(s => s.UserId == uId).Max(s => s.Date).LastDateInMonth();
                        dailyBasedSummaries.AddRange(Factory.SummaryService.LoadDailySummary(connection, uId, minDate, maxDate));
                    }
                }
            }
            else
            {
                dailyBasedSummaries = null;
            }
        }

        /// <summary>
        /// Returns the ids of the users a user-based report may show. Without the core@administrate
        /// role, and unless anonymized, only users led or assisted by the current user are
        /// searched. The filter picks one of three modes: the listed users, a single user, or all
        /// users. The service limits the result to users the caller is authorized for; the current
        /// user is then added back in some cases.
        /// </summary>
        private List<Guid> AdjustFilterForUserBasedReports(ITellaLinConnection connection, ITimeEntryFilter filterCriteria, bool anonymized)
        {
            var currentUserId = connection.CurrentUserId;

            // we can now narrow by asking for specific users, or users in groups
            var searchCriteria = Thread.CurrentPrincipal.IsInRole("core@administrate") || anonymized
                                        ? new UserSearchStub()
                                        : new UserSearchStub { GroupLeaderOrAssistantId = currentUserId };

            // The user list filter takes precedence over a single UserId; only when neither is set
            // are all users searched.
            if (filterCriteria.FilterUsers)
            {
                searchCriteria.UserFiltering = UserFiltering.FilteredUsers;
                searchCriteria.FilteredUserIds = filterCriteria.FilteredUsers.Select(u => u.UserId).ToArray();
            }
            else if (filterCriteria.UserId != Guid.Empty)
            {
                searchCriteria.UserFiltering = UserFiltering.OnlyUser;
                searchCriteria.UserId = filterCriteria.UserId;
            }
            else
            {
                searchCriteria.UserFiltering = UserFiltering.AllUsers;
                searchCriteria.UserId = Guid.Empty;
            }

            // get the users. The method restricts the result to users the logged on user has this
            // right.
            var authorizedUsers = Factory.UserService.SearchAuthorizedUsers(connection, searchCriteria);
            var userIds = authorizedUsers.Select(u => u.UserId).ToList();

            // The current user is appended when missing from the authorized result and either
            // named by the filter or no filter is used at all. Example: with no UserId and
            // FilterUsers false, the current user is always included.
            if (authorizedUsers.All(u => u.Id != currentUserId))
            {
                // Add if current user is filtered
                var extra = (filterCriteria.UserId == currentUserId);
                extra |= (filterCriteria.FilterUsers && filterCriteria.FilteredUsers.Any(u => u.UserId == currentUserId));
                extra |= (filterCriteria.UserId == Guid.Empty && !filterCriteria.FilterUsers); // also add when none of them is used to to filter

                if (extra)
                {
                    userIds.Add(currentUserId);
                }
            }
            return userIds;
        }

        /// <summary>
        /// Returns the active projects the principal may report on, or null when the principal has
        /// neither role; null leaves userIds unchanged. When projects are found, userIds is
        /// replaced, not merged, by the distinct members of those projects. Administrators may
        /// search every project, while the projects@report role gets only authorized projects; both
        /// honour the project filter.
        /// </summary>
        private static List<IProject> AdjustFilterForProjectBasedReports(ITellaLinConnection connection,
            ITimeEntryFilter filterCriteria, ref List<Guid> userIds)
        {
            List<IProject> projects = null;

            // now narrow with projects
            if (Thread.CurrentPrincipal.IsInRole("core@administrate"))
            {
                // admins are allowed to run all reports for any project
                projects = Factory.ProjectService.SearchProjects(connection, new ProjectSearch
                {
                    ProjectIds = filterCriteria.FilterProjects ? filterCriteria.FilteredProjects.Select(p => p.Id).ToList() : null,
                    EnrichWithTasks = true,
                    EnrichWithUserRelations = true,
                    ActiveProjects = true
                });
                // Projects whose name is exactly "NN" are removed from the result.
                projects.RemoveAll(project => (project.ProjectName == "NN"));
            }
            else if (Thread.CurrentPrincipal.IsInRole("projects@report"))
            {
                ProjectSearch projectSearch = new ProjectSearch()
                {
                    ProjectIds = filterCriteria.FilterProjects ? filterCriteria.FilteredProjects.Select(p => p.Id).ToList() : null,
                    EnrichWithTasks = true,
                    ActiveProjects = true
                };
                projects = Factory.ProjectService.SearchAuthorizedProjects(connection, projectSearch, ApplicationHelper.Principal.Value);
                projects.RemoveAll(project => (project.ProjectName == "NN"));
            }

            // project times require to know the projects users as well
            if(projects != null)
            {
                var projectUsers = Factory.ProjectService.GetProjectUsers(connection, projects.Select(p => p.Id));
                // Distinct keeps a user who belongs to several projects from being listed more
                // than once.
                userIds = projectUsers.Select(u => u.UserId).Distinct().ToList();
            }

            return projects;
        }

        /// <summary>
        /// Loads every user in userIds together with the day models for that user's date range. The
        /// range comes from the user's projection, or from the filter's logon and logoff times when
        /// there is none; a new projection is then added to rangeProjections. Both outputs follow
        /// the order of userIds, and a repeated id makes Dictionary.Add throw.
        /// </summary>
        private static void GetUsers(ITellaLinConnection connection,
            IEnumerable<Guid> userIds, ITimeEntryFilter filterCriteria, ref List<ITimeEntryRangeProjection> rangeProjections, out List<IUser> users, out Dictionary<Guid, UserData> userDatas)
        {
            userDatas = new Dictionary<Guid, UserData>();
            users = new List<IUser>();

            // A null list is replaced so that new projections can be added, and the caller sees
            // them through ref.
            rangeProjections = rangeProjections ?? new List<ITimeEntryRangeProjection>();

            foreach (var userId in userIds)
            {
                var projection = rangeProjections?.Find(match => match.UserId == userId);

                if (projection == null)
                {
                    projection = new TimeEntryRangeProjection
                    {
                        UserId = userId,
                        LogonTime = filterCriteria.LogonTime,
                        LogoffTime = filterCriteria.LogoffTime,
                    };
                    rangeProjections.Add(projection);
                }
                // One LoadUser and one GetWorkDayModels call per user, so the number of service
                // calls grows with the number of users.
                var userData = new UserData()
                {
                    User = Factory.UserService.LoadUser(connection, userId),
                    Workmodels = Factory.WorkModelService.GetWorkDayModels(connection, userId, projection.LogonTime, projection.LogoffTime)
                };
                userDatas.Add(userId, userData);
                users.Add(userData.User);
            }
        }

        /// <summary>
        /// Builds one ReportSummary per summary whose user has UserData; other summaries are
        /// skipped. It needs the summaries grouped by user and in date order: each summary's
        /// previous month is the summary before it in the list, and only a user's first month loads
        /// the previous month from storage. It also adds the yearly summary, country, district,
        /// work model, coverage flag and the count of working days.
        /// </summary>
        private static List<ReportSummary> GetReportSummaries(ITellaLinConnection connection, Dictionary<Guid, UserData> userDatas, IEnumerable<ISummary> summaries, Dictionary<Tuple<Guid, DateTime>, IWorkModel> workModels)
        {
            var rSummaries = new List<ReportSummary>();
            ISummary previousSummary = null;

            var holidayService = Factory.HolidayService;
            var countries = holidayService.GetCountryCollection(connection);
            var districts = holidayService.GetDistrictCollection(connection, Guid.Empty);

            // Users covered by the current user, collected into a set for the IsUserInCoverage
            // lookups.
            var filteredUsers = Factory.UserService.SearchCoveredUsers(connection, new UserSearch() {CoverageUserId = connection.CurrentUserId});
            var flattendUsers = new System.Collections.Generic.HashSet<Guid>(filteredUsers.Select(u => u.UserId));

            foreach (var summary in summaries)
            {
                var date = new DateTime(summary.Year, summary.Month, 1);

                // A new user starts with no previous summary, so that user's previous month is
                // loaded from storage below.
                if (previousSummary != null && summary.UserId != previousSummary.UserId)
                {
                    previousSummary = null;
                }

                var countryId = summary.CountryId;
                var districtId = summary.DistrictId;
                UserData userData;
                if (userDatas.TryGetValue(summary.UserId, out userData))
                {
                    var country = countries.Find(match => match.Id == countryId);
                    var district = districts.Find(match => match.Id == districtId);

                    IWorkModel workModel;
                    workModels.TryGetValue(new Tuple<Guid, DateTime>(summary.UserId, summary.Date), out workModel);

                    var previousDate = date.AddMonths(-1);

                    if (previousSummary == null)
                    {
                        previousSummary = Factory.SummaryService.LoadSummary(connection, summary.UserId, previousDate.Month, previousDate.Year);
                    }

                    // A yearly summary missing from storage is calculated instead.
                    var yearlySummary = Factory.SummaryService.LoadYearlySummary(connection, summary.UserId, date.Month, date.Year) ?? Factory.SummaryService.CalculateYearlySummary(connection, summary.UserId, date.Month, date.Year);
                    // Example: for a user whose first listed month is January and who has no
                    // stored December summary, the previous overtime is the user's
                    // PreviousOvertime; for February it is January's TotalOvertime.
                    var previousMonthOvertime = previousSummary?.TotalOvertime ?? (userData != null ? userData.User.PreviousOvertime : 0);
                    var rSummary = new ReportSummary(yearlySummary, summary, userData?.User, country, district, workModel);
                    rSummary.IsUserInCoverage = flattendUsers.Contains(summary.UserId);

                    //Zählen der Arbeitstage
                    var estimatedWorkdays = 0;
                    // One GetWorkDayModel call per calendar day. Example: a month with 22 days
                    // flagged HasToWork gives EstimatedWorkdays 22.
                    for (var currenDate = summary.Date.FirstDateInMonth(); currenDate <= summary.Date.LastDateInMonth(); currenDate = currenDate.AddDays(1))
                    {
                        if (Factory.WorkModelService.GetWorkDayModel(connection, summary.UserId, currenDate).HasToWork) { estimatedWorkdays++; }
                    }
                    rSummary.EstimatedWorkdays = estimatedWorkdays;
                    rSummary.PreviousMonthOvertime = previousMonthOvertime;

                    rSummaries.Add(rSummary);
                    previousSummary = summary;
                }
            }

            return rSummaries;
        }

        /// <summary>
        /// A user together with that user's day models, keyed by date over the user's date range.
        /// </summary>
        private class UserData
        {
            public IUser User;
            public Dictionary<DateTime, IWorkday> Workmodels;
        }

        /// <summary>
        /// Builds project statistics and per-user project times up to the filter's end date. Null
        /// or empty projects give two empty lists without calling any service. Projects or users
        /// referenced by times but missing from the given lists are loaded one by one. Project
        /// members who booked no time still get a row.
        /// </summary>
        private static void GetProjectSpecificData(ITellaLinConnection connection, ITimeEntryFilter filterCriteria,
            List<IProject> projects, List<IUser> users, out List<ReportProject> reportProjects, out List<ReportDailyProjectTime> reportProjectTimes)
        {
            if (projects == null || !projects.Any())
            {
                reportProjects = new List<ReportProject>();
                reportProjectTimes = new List<ReportDailyProjectTime>();
            }
            else
            {
                // logoffTime is null when the filter has no end (MinValue); otherwise it is the
                // end date without its time.
                var logoffTime = (filterCriteria.LogoffTime == DateTime.MinValue) ? null
                                     : (DateTime?)filterCriteria.LogoffTime.Date;

                var projectUsers = Factory.ProjectService.GetProjectUsers(connection, projects.Select(p => p.Id));

                #region ProjectStats
                var projectTimes = Factory.ProjectService.GetProjectTimes(connection, projects.Select(p => p.Id),
                    users.Select(u => u.Id), logoffTime);

                var overviews = Factory.ProjectService.GetProjecTimeOverview(connection, projects.Select(p => p.Id), logoffTime);

                var customers = Factory.CustomerService.SearchCustomers(connection, new CustomerSearchStub()
                {
                    CustomerIds = projects.Where(p => p.CustomerId != Guid.Empty).Select(p => p.CustomerId).ToList()
                }).ToDictionary(key => key.CustomerId, value => value);
                #endregion

                reportProjects = new List<ReportProject>();
                foreach (var project in projects)
                {
                    ICustomer customer = null;
                    if (project.CustomerId != Guid.Empty)
                    {
                        customers.TryGetValue(project.CustomerId, out customer);
                    }

                    // A project without an overview gets a stub holding only its id, so every
                    // project still yields a ReportProject.
                    var overview = overviews.FirstOrDefault(o => o.ProjectId == project.Id) ?? new ProjectTimeOverviewStub()
                    {
                        ProjectId = project.Id
                    };

                    reportProjects.Add(new ReportProject(project, customer, overview, logoffTime));
                }

                reportProjectTimes = projectTimes.Select(pt => new ReportDailyProjectTime(
                        projects.FirstOrDefault(p => p.Id == pt.ProjectId) ?? Factory.ProjectService.LoadProject(connection, pt.ProjectId, false),
                        pt,
                        users.FirstOrDefault(u => u.Id == pt.UserId) ?? Factory.UserService.LoadUser(connection, pt.UserId))).ToList();

                // add zero-Overtimes for user which entered no project time at all
                reportProjectTimes.AddRange(projectUsers.Where(epu => projectTimes.Any(pt => pt.ProjectId == epu.ProjectId && pt.UserId == epu.UserId) == false).Select(epu => new ReportDailyProjectTime(
                        projects.FirstOrDefault(p => p.Id == epu.ProjectId) ?? Factory.ProjectService.LoadProject(connection, epu.ProjectId, false),
                        epu,
                        users.FirstOrDefault(u => u.Id == epu.UserId) ?? Factory.UserService.LoadUser(connection, epu.UserId))));
            }
        }

        /// <summary>
        /// Converts the summary search's user filter into a user search and returns only the users
        /// the caller is authorized for.
        /// </summary>
        private IEnumerable<IUser> GetFilteredUsers(ITellaLinConnection connection, ISummarySearch searchCriteria)
        {
            var userSearchCriteria = new UserSearch
            {
                UserFiltering = searchCriteria.UserFiltering,
                FilteredUserIds = searchCriteria.FilterUsers != null ? searchCriteria.FilterUsers.ToArray() : null,
            };

            return Factory.UserService.SearchAuthorizedUsers(connection, userSearchCriteria);
        }

        /// <summary>
        /// Turns the resolved user and project lists into filters on filterCriteria, then searches
        /// the time entries. projects is replaced by the projects authorized for the current user,
        /// and commonTasks by all common tasks. Range projections are loaded only when entries
        /// exist and the range is open or Unknown; otherwise the list is empty. Any project or user
        /// referenced by an entry but missing from the lists is then added.
        /// </summary>
        private List<ITimeEntry> GetTimeEntries(ITellaLinConnection connection,
            ITimeEntryFilter filterCriteria, ref List<Guid> userIds, ref List<IProject> projects, ref List<ITask> commonTasks, out List<ITimeEntryRangeProjection> rangeProjections)
        {
            // && binds before ||: an existing project filter stays on, and a non-empty list turns
            // it on. Example: FilterProjects false with two projects gives true, and
            // FilteredProjects becomes those two.
            filterCriteria.FilterProjects = filterCriteria.FilterProjects || projects != null && projects.Any();
            if (filterCriteria.FilterProjects && projects != null && projects.Any())
            {
                filterCriteria.FilteredProjects = projects;
            }

            filterCriteria.FilterUsers = filterCriteria.FilterUsers || userIds != null && userIds.Any();
            if (filterCriteria.FilterUsers && userIds != null && userIds.Any())
            {
                // Each id is wrapped in a stub that carries only Id.
                filterCriteria.FilteredUsers = userIds.Select(id => (ICoreUser)new CoreUserStub() { Id = id }).ToList();
            }

            var projectSearch = new ProjectSearchStub()
            {
                ActiveProjects = null,
                EnrichWithTasks = true,
                EnrichWithUserRelations = true,
                ProjectIds = projects == null ? null : projects.Select(p => p.Id).ToList()
            };

            // The ref parameter now points to the list returned by the service, so later additions
            // go into that list.
            projects = Factory.ProjectService.SearchAuthorizedProjects(connection, projectSearch, connection.CurrentUserId);
            commonTasks = Factory.ProjectService.GetAllCommonTasks(connection);

            var timeEntries = Factory.TimeEntryService.SearchTimeEntries(connection, filterCriteria);
            // Per-user ranges are needed only when the filter has no complete date range or its
            // time frame is Unknown; with no entries there is nothing to derive them from.
            if(timeEntries.Count > 0 && (filterCriteria.LogoffTime.IsEmpty() || filterCriteria.LogonTime.IsEmpty() || filterCriteria.TimeFrame == TimeEntrySearchTimeFrame.Unknown))
            {
                rangeProjections = Factory.TimeEntryService.GetTimeEntryRange(connection, filterCriteria);
            }
            else
            {
                rangeProjections = new List<ITimeEntryRangeProjection>();
            }

            foreach (var te in timeEntries)
            {
                // Loading each missing project here lets GetReportTimeEntries find every entry's
                // project in the list.
                if (!te.ProjectId.IsEmpty() && projects.All(p => p.Id != te.ProjectId))
                {
                    var project = Factory.ProjectService.LoadProject(connection, te.ProjectId, false);
                    projects.Add(project);
                }

                if (userIds != null && !te.UserId.IsEmpty() && !userIds.Contains(te.UserId))
                {
                    userIds.Add(te.UserId);
                }
            }

            return timeEntries;
        }

        /// <summary>
        /// Renders the report in the Excel format with no device info and writes the bytes to
        /// excelFile. FileMode.Create overwrites an existing file. The MIME type, encoding,
        /// extension, stream ids and warnings returned by Render are not used.
        /// </summary>
        public void ExportToExcel(string excelFile, LocalReport report)
        {
            Warning[] warnings;
            string[] streamids;
            string mimeType;
            string encoding;
            string extension;

            var renderedBytes = report.Render("Excel", null, out mimeType, out encoding, out extension, out streamids, out warnings);
            using (var fs = new FileStream(excelFile, FileMode.Create))
            {
                fs.Write(renderedBytes, 0, renderedBytes.Length);
                fs.Close();
            }
        }
    }
}
