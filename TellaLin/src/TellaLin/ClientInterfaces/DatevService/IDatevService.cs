/*
 * Declares the service contract that maps reporting data (summaries, time entries or both) into
 * lists of CostCenterEntry, with each mapping also given a DatevExportDto.
 */
using System.Collections.Generic;
using TellaLin.ClientInterfaces.Core;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.UIDataModel.Datev;

namespace TellaLin.ClientInterfaces.DatevService
{
    public interface IDatevService : ITellaLinService
    {
        /// <summary>
        /// Builds entries from report summaries alone; no time entries are passed in.
        /// </summary>
        List<CostCenterEntry> MapSalaryToCostCenterEntries(
            DatevExportDto                                      datevExport,
            IEnumerable<IReportSummary>			summaries
        );

        /// <summary>
        /// This is the only mapping here that receives both time entries and summaries.
        /// </summary>
        List<CostCenterEntry> MapWorkToCostCenterEntries(
            DatevExportDto                                       datevExport,
            IEnumerable<IReportTimeEntry>			timeEntries,
            IEnumerable<IReportSummary>			summaries
        );

        /// <summary>
        /// Its parameters match MapSalaryToCostCenterEntries, so callers choose between the two by
        /// name only.
        /// </summary>
        List<CostCenterEntry> MapSummaryToCostCenterEntries(
            DatevExportDto                                      datevExport,
            IEnumerable<IReportSummary>			summaries
        );

        /// <summary>
        /// Takes time entries but no summaries.
        /// </summary>
        List<CostCenterEntry> MapSurchargedWorkToCostCenterEntries(
            DatevExportDto                                       datevExport,
            IEnumerable<IReportTimeEntry>			timeEntries
        );
    }
}
