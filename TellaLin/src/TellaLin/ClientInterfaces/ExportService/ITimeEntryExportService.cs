using System.Collections.Generic;
using TellaLin.Core.Services.TimeEntryService.Dto;

namespace TellaLin.ClientInterfaces.ExportService
{
    public interface ITimeEntryExportService
    {
        /// <summary>The rows of a time sheet whose first line names its columns.</summary>
        List<TimeEntryDto> ImportData(string[] lines);
    }
}
