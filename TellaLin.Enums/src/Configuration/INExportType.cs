/*
 * Chooses whether the export writes start and end times or aggregated times.
 */
namespace TellaLin.Enums.Configuration
{
    public enum INExportType
    {
        ExportWithStartAndEnd = 0,

        ExportAggregatedTimes = 1
    }
}
