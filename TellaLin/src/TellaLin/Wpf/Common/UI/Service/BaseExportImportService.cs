using System;
using System.Collections.Generic;
using System.Linq;

namespace TellaLin.Wpf.Common.UI.Service
{
    /// <summary>
    /// Reads rows of columns separated by ';' (or by tabs where the header has them): the first line names the
    /// columns by their header values, each further line becomes a DTO.
    /// </summary>
    public abstract class BaseExportImportService<TColumn, TDto>
        where TColumn : struct
    {
        public abstract TDto ImportFromLine(IEnumerable<TColumn> headerColumns, IEnumerable<string> valueColumns);

        protected abstract string GetHeaderValue(TColumn columnEnum);

        public List<TDto> ImportData(string[] lines)
        {
            var result = new List<TDto>();
            if (lines == null || lines.Length == 0)
                return result;
            var separator = lines[0].Contains('\t') ? '\t' : ';';
            var known = Enum.GetValues(typeof(TColumn)).Cast<TColumn>().ToDictionary(c => GetHeaderValue(c), StringComparer.OrdinalIgnoreCase);
            var columns = lines[0].Split(separator).Select(h => known.TryGetValue(h.Trim().Trim('"'), out var column)
                ? column
                : throw new FormatException($"Unknown column '{h}'.")).ToList();
            foreach (var line in lines.Skip(1).Where(l => !string.IsNullOrWhiteSpace(l)))
                result.Add(ImportFromLine(columns, line.Split(separator).Select(v => v.Trim().Trim('"'))));
            return result;
        }
    }
}
