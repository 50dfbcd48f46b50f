/*
 * A contract for stored time entries: it creates a new entry at a logon time, loads entries by Id,
 * and validates and saves a series of days.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;

namespace TellaLin.Core.Wcf.Client.TimeEntryService
{
    /// <summary>The time entries of the identity.</summary>
    [ServiceContract]
    public interface ITimeEntryService
    {
        [OperationContract]
        TimeEntryDto CreateNewTimeEntry(out TpFault fault, TpAuthentication authentication, DateTime logonTime);

        [OperationContract]
        List<TimeEntryDto> LoadTimeEntries(out TpFault fault, TpAuthentication authentication, List<Guid> timeEntryIds);

        /// <summary>
        /// It returns nothing but the fault, so success is known only by a null fault.
        /// </summary>
        [OperationContract]
        void ValidateAndSaveTimeEntrySeries(out TpFault fault, TpAuthentication authentication, TimeEntrySeriesDto series);
    }
}
