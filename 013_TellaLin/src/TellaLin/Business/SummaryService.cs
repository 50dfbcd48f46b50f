using System;
using System.Collections.Generic;
using TellaLin.Dao;
using TellaLin.Interfaces.SummaryService;

namespace TellaLin.Business
{
    public class SummaryService : ServiceBase, ISummaryService
    {
        public void ReCalculateAllSummaries(ITellaLinConnection connection, List<Guid> userIds, DateTime? since, bool force) => throw new NotSupportedException();
    }
}
