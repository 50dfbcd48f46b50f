/*
 * A contract for the identity's running time recording: it reads the active entry, starts one,
 * saves edits to it, and ends or cancels it; each call reports errors through a TpFault.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;

namespace TellaLin.Core.Wcf.Client.TimeEntryLoggingService
{
    /// <summary>The time recording of the identity.</summary>
    [ServiceContract]
    public interface ITimeEntryLoggingService
    {
        [OperationContract]
        ActiveTimeEntryDto GetActiveTimeEntry(out TpFault fault, TpAuthentication authentication);

        /// <summary>
        /// The new running entry comes back in the second out parameter; taskId and customerId may
        /// be null, and projectId may not.
        /// </summary>
        [OperationContract]
        void StartWorkTimeLogging(out TpFault fault, out ActiveTimeEntryDto activeTimeEntry, TpAuthentication authentication, Guid projectId, Guid? taskId, Guid? customerId, string description, GeoLocationDto geoLocation, DateTime logonTime);

        [OperationContract]
        void ValidateAndSaveActiveTimeEntry(out TpFault fault, TpAuthentication authentication, ActiveTimeEntryDto activeTimeEntry);

        void EndLogging(out TpFault fault, out TimeEntryDto timeEntry, out TimeSpan? overtime, TpAuthentication authentication, GeoLocationDto geoLocation, DateTime logoffTime);

        /// <summary>
        /// Cancelling returns its TpFault directly rather than through an out parameter.
        /// </summary>
        [OperationContract]
        TpFault CancelLogging(TpAuthentication authentication);
    }
}
