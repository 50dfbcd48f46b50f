/*
 * A contract with one operation that returns WorkdayDto entries for the identity over the range
 * from firstDate to lastDate, with errors in the out TpFault.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.WorkModelService.Dto;

namespace TellaLin.Core.Wcf.Client.WorkModelService
{
    /// <summary>The work model of the identity, day by day.</summary>
    [ServiceContract]
    public interface IWorkModelService
    {
        [OperationContract]
        List<WorkdayDto> GetWorkDayModels(out TpFault fault, TpAuthentication authentication, DateTime firstDate, DateTime lastDate);
    }
}
