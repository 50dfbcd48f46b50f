using TellaLin.Core.Services.TimeEntryService.Dto;

namespace TellaLin.Xtras
{
    /// <summary>A time sheet row on its way to a time entry.</summary>
    public class ImportRow
    {
        public ImportRow(TimeEntryDto item)
        {
            Item = item;
        }

        public TimeEntryDto Item { get; }
    }
}
