// Stands in for the application server's time entry and time recording services: hands on to the core's
// recording of the identity, at the times the terminals booked, over the mandant database.
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Business;
using TellaLin.Common.DataAccess;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client.TimeEntryLoggingService;
using TellaLin.Core.Wcf.Client.TimeEntryService;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.TimeEntries;

namespace AppServer.CoreServices
{
    public class TimeEntryService : CoreService, ITimeEntryService, ITimeEntryLoggingService
    {
        private static TimeEntryDto ToDto(ITimeEntry e) => new TimeEntryDto { Id = e.Id, ProjectId = e.ProjectId, TaskId = e.TaskId, Description = e.Description, LogonTime = e.LogonTime, LogoffTime = e.LogoffTime, BreakTime100 = e.BreakTime100 };

        private static TimeEntryLoggingService Logging => (TimeEntryLoggingService)Factory.TimeEntryLoggingService;

        /// <summary>A new entry of the identity at the time, on the project and task that the identity booked last, else the default project.</summary>
        public TimeEntryDto CreateNewTimeEntry(out TpFault fault, TpAuthentication authentication, DateTime logonTime)
            => Call(authentication, out fault, c =>
            {
                using (var mapper = Mapper(c))
                {
                    var last = mapper.Query<TimeEntry>().Where(e => e.UserId == c.CurrentUserId).OrderByDescending(e => e.LogonTime).FirstOrDefault();
                    return new TimeEntryDto { ProjectId = last?.ProjectId ?? Factory.ProjectService.GetDefaultProjectId(c), TaskId = last?.TaskId ?? Guid.Empty, LogonTime = logonTime };
                }
            });

        public List<TimeEntryDto> LoadTimeEntries(out TpFault fault, TpAuthentication authentication, List<Guid> timeEntryIds)
            => Call(authentication, out fault, c =>
            {
                using (var mapper = Mapper(c))
                    return mapper.Query<TimeEntry>().Where(e => timeEntryIds.Contains(e.Id)).Select(e => ToDto(e)).ToList();
            });

        /// <summary>Books each workday of the identity's work model from LogonDate to LogoffDate; a Midday end books half of the last day.</summary>
        public void ValidateAndSaveTimeEntrySeries(out TpFault fault, TpAuthentication authentication, TimeEntrySeriesDto series)
            => Call(authentication, out fault, c =>
            {
                using (var mapper = Mapper(c))
                {
                    var model = WorkModelDay.HoursByWeekday(mapper, c.CurrentUserId);
                    for (var day = series.LogonDate.Date; day <= series.LogoffDate.Date; day = day.AddDays(1))
                    {
                        if (!model.TryGetValue(day.DayOfWeek, out var hours) || hours <= 0)
                            continue;
                        if (day == series.LogoffDate.Date && series.LogoffTimeOfDay == TimeOfDay.Midday)
                            hours /= 2;
                        var entry = new TimeEntry { UserId = c.CurrentUserId, ProjectId = series.ProjectId, TaskId = series.TaskId, CustomerId = series.CustomerId, LogonTime = day.AddHours(8), LogoffTime = day.AddHours(8 + hours), Usage = TimeEntryType.WorkTime };
                        entry.RecalcExactWorktime();
                        mapper.FlatSave(entry);
                    }
                }
                return true;
            });

        public ActiveTimeEntryDto GetActiveTimeEntry(out TpFault fault, TpAuthentication authentication)
            => Call(authentication, out fault, c =>
            {
                var a = Logging.LoadActiveTimeEntry(c, c.CurrentUserId);
                return a == null ? null : new ActiveTimeEntryDto { Id = a.Id, UserId = a.UserId, LogonTime = a.LogonTime, ProjectId = a.ProjectId, TaskId = a.TaskId, CustomerId = a.CustomerId, Description = a.Description };
            });

        public void StartWorkTimeLogging(out TpFault fault, out ActiveTimeEntryDto activeTimeEntry, TpAuthentication authentication, Guid projectId, Guid? taskId, Guid? customerId, string description, GeoLocationDto geoLocation, DateTime logonTime)
        {
            Call(authentication, out fault, c =>
            {
                Logging.StartWorkTimeLogging(c, c.CurrentUserId, projectId, taskId ?? Guid.Empty, customerId ?? Guid.Empty, description, logonTime);
                return true;
            });
            activeTimeEntry = fault == null ? GetActiveTimeEntry(out fault, authentication) : null;
        }

        public void ValidateAndSaveActiveTimeEntry(out TpFault fault, TpAuthentication authentication, ActiveTimeEntryDto activeTimeEntry)
            => Call(authentication, out fault, c =>
            {
                using (var mapper = Mapper(c))
                {
                    var active = mapper.Query<ActiveTimeEntry>().FirstOrDefault(a => a.UserId == c.CurrentUserId) ?? throw new InvalidOperationException("No time is being recorded.");
                    active.LogonTime = activeTimeEntry.LogonTime;
                    active.ProjectId = activeTimeEntry.ProjectId;
                    active.TaskId = activeTimeEntry.TaskId;
                    active.CustomerId = activeTimeEntry.CustomerId;
                    active.Description = activeTimeEntry.Description;
                    mapper.FlatSave(active);
                }
                return true;
            });

        public void EndLogging(out TpFault fault, out TimeEntryDto timeEntry, out TimeSpan? overtime, TpAuthentication authentication, GeoLocationDto geoLocation, DateTime logoffTime)
        {
            TimeSpan? over = null;
            timeEntry = Call(authentication, out fault, c =>
            {
                Logging.EndLogging(c, c.CurrentUserId, logoffTime, out over);
                using (var mapper = Mapper(c))
                    return mapper.Query<TimeEntry>().Where(e => e.UserId == c.CurrentUserId).OrderByDescending(e => e.LogoffTime).Select(e => ToDto(e)).FirstOrDefault();
            });
            overtime = over;
        }

        public TpFault CancelLogging(TpAuthentication authentication)
        {
            Call(authentication, out var fault, c =>
            {
                Logging.CancelLogging(c, c.CurrentUserId);
                return true;
            });
            return fault;
        }
    }
}
