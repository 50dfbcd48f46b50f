// Stands in for the application server's work model service: the identity's hours per weekday, from 08:00.
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Common.DataAccess;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.WorkModelService.Dto;
using TellaLin.Core.Wcf.Client.WorkModelService;

namespace AppServer.CoreServices
{
    public class WorkModelService : CoreService, IWorkModelService
    {
        public List<WorkdayDto> GetWorkDayModels(out TpFault fault, TpAuthentication authentication, DateTime firstDate, DateTime lastDate)
            => Call(authentication, out fault, c =>
            {
                using (var mapper = Mapper(c))
                {
                    var model = WorkModelDay.HoursByWeekday(mapper, c.CurrentUserId);
                    var days = new List<WorkdayDto>();
                    for (var day = firstDate.Date; day <= lastDate.Date; day = day.AddDays(1))
                    {
                        model.TryGetValue(day.DayOfWeek, out var hours);
                        days.Add(new WorkdayDto { BeginOfWork = day.AddHours(8), EstimatedDuration = hours, WorkingTime = hours, HasToWork = hours > 0 });
                    }
                    return days;
                }
            });
    }
}
