// Stands in for the application server's summary service: the users' balances from the core's monthly
// summaries, recomputed for the call.
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Business;
using TellaLin.Common.DataAccess;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.SummaryService.Dto;
using TellaLin.Core.Wcf.Client.SummaryService;

namespace AppServer.CoreServices
{
    public class SummaryService : CoreService, ISummaryService
    {
        public IAsyncResult BeginLoadTimeAccounts(TpAuthentication authentication, UserSearchDto users, DateTime date, AsyncCallback callback, object state)
            => Begin(() => Tuple.Create(LoadTimeAccounts(authentication, users, date, out var fault), fault), callback, state);

        public List<TimeAccountDto> EndLoadTimeAccounts(out TpFault fault, IAsyncResult result) => End<List<TimeAccountDto>>(out fault, result);

        private static List<TimeAccountDto> LoadTimeAccounts(TpAuthentication authentication, UserSearchDto users, DateTime date, out TpFault fault)
        {
            var profiles = new AuthenticationService().SearchAuthorizedUsers(out fault, authentication, users);
            if (fault != null)
                return null;
            return Call(authentication, out fault, c =>
            {
                Factory.SummaryService.ReCalculateAllSummaries(c, profiles.Select(p => p.Id).ToList(), null, true);
                using (var mapper = Mapper(c))
                {
                    var summaries = mapper.Query<Summary>().Where(s => s.Date.Year == date.Year && s.Date <= date).ToList();
                    return profiles.Select(p =>
                    {
                        var own = summaries.Where(s => s.UserId == p.Id).ToList();
                        var month = own.FirstOrDefault(s => s.Date.Month == date.Month);
                        return new TimeAccountDto
                        {
                            User = p,
                            WorktimeInMonth = month?.WorkTime100 ?? 0,
                            TotalOvertimeUntilToday = month?.TotalOvertime100,
                            PlannedLeaveDaysInYear = own.Sum(s => s.LeaveDays),
                            SickDaysInYear = own.Sum(s => s.SickDays)
                        };
                    }).ToList();
                }
            });
        }
    }
}
