using System;
using System.Collections.Generic;
using TellaLin.Dao;

namespace TellaLin.Interfaces.SummaryService
{
    public interface ISummaryService
    {
        /// <summary>Computes and stores the monthly summaries of the users from their time entries.</summary>
        void ReCalculateAllSummaries(ITellaLinConnection connection, List<Guid> userIds, DateTime? since, bool force);
    }
}
