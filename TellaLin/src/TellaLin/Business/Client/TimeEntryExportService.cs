/*
 * Turns one imported line into a TimeEntryDto. Header columns and values are paired by position
 * and empty cells are dropped. Each field is then read by its column, and the date and times are
 * combined into logon and logoff moments.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TellaLin.ClientInterfaces.ExportService;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Settings;
using TellaLin.UIDataModel.Grids;
using TellaLin.Wpf.Common.UI.Service;

namespace TellaLin.Business.Client
{
    /// <summary>
    /// A time sheet's rows as time entries: the header names TimeSheetColumn members; Date is yyyy-MM-dd (or the
    /// culture's date), Start and End are times of day, Break is h:mm or decimal hours. A row without a start
    /// is virtual.
    /// </summary>
    public class TimeEntryExportService : BaseExportImportService<TimeSheetColumn, TimeEntryDto>, ITimeEntryExportService
    {
        public override TimeEntryDto ImportFromLine(IEnumerable<TimeSheetColumn> headerColumns, IEnumerable<string> valueColumns)
        {
            // Zip stops at the shorter sequence, so extra cells are ignored. A column named twice
            // with non-empty values makes ToDictionary throw.
            var values = headerColumns.Zip(valueColumns, (column, value) => new { column, value })
                .Where(v => !string.IsNullOrEmpty(v.value)).ToDictionary(v => v.column, v => v.value);
            string Value(TimeSheetColumn column) => values.TryGetValue(column, out var value) ? value : null;

            // Without a Date cell the day is DateTime.MinValue, so start and end become times on
            // that day.
            var date = Value(TimeSheetColumn.Date) is string d ? ParseDate(d) : DateTime.MinValue;
            var start = Value(TimeSheetColumn.Start);
            var end = Value(TimeSheetColumn.End);
            // A Break with a colon goes through TimeEntryHelper.ToValue as System60. Otherwise a
            // comma becomes a point, so 1,5 reads as 1.5 hours; no Break cell gives 0.
            var entry = new TimeEntryDto
            {
                ProjectName = Value(TimeSheetColumn.Project),
                TaskName = Value(TimeSheetColumn.Task),
                CustomerName = Value(TimeSheetColumn.CustomerName),
                Description = Value(TimeSheetColumn.Description),
                IsVirtual = start == null,
                BreakTime100 = Value(TimeSheetColumn.Break) is string b
                    ? b.Contains(':') ? TimeEntryHelper.ToValue(b, ViewingSystem.System60) : double.Parse(b.Replace(',', '.'), CultureInfo.InvariantCulture)
                    : 0
            };
            if (start != null)
            {
                entry.LogonTime = date + TimeSpan.Parse(start, CultureInfo.InvariantCulture);
                // No End gives a zero-length entry. An End earlier than Start moves to the next
                // day, so 22:00 to 06:00 ends at 06:00 the following day.
                entry.LogoffTime = end == null ? entry.LogonTime : date + TimeSpan.Parse(end, CultureInfo.InvariantCulture);
                if (entry.LogoffTime < entry.LogonTime)
                    entry.LogoffTime = entry.LogoffTime.AddDays(1);
            }
            return entry;
        }

        protected override string GetHeaderValue(TimeSheetColumn columnEnum) => columnEnum.ToString();

        /// <summary>
        /// The exact yyyy-MM-dd form is tried first. Anything else is parsed in the current
        /// culture, which throws FormatException when that fails too, and the time of day is
        /// dropped.
        /// </summary>
        private static DateTime ParseDate(string text)
            => DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : DateTime.Parse(text, CultureInfo.CurrentCulture).Date;
    }
}
