/*
 * Keeps per-column view state for the time sheet grid in dictionaries keyed by TimeSheetColumn.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using JetBrains.Annotations;

namespace TellaLin.UIDataModel.Grids
{
   public class TimeSheetColumns
   {
      public Dictionary<TimeSheetColumn, bool> Visibility { get; } = new Dictionary<TimeSheetColumn, bool>();
      public Dictionary<TimeSheetColumn, int> DisplayIndex { get; } = new Dictionary<TimeSheetColumn, int>();
      public Dictionary<TimeSheetColumn, ColumnHeader> Header { get; } = new Dictionary<TimeSheetColumn, ColumnHeader>();
      public Dictionary<TimeSheetColumn, int> Width { get; } = new Dictionary<TimeSheetColumn, int>();

      public TimeSheetColumns()
      {
         // All enum members get visibility, index and width entries, so those lookups never miss.
         // Header fills only through SetColumn.
         foreach (TimeSheetColumn column in Enum.GetValues(typeof(TimeSheetColumn)))
         {
            Visibility.Add(column, true);
            // Default order follows the enum value, so Start, the eleventh member, gets index 10.
            DisplayIndex.Add(column, (int) column);
            Width.Add(column, 0);
         }
      }

      public void SetColumn(TimeSheetColumn column, [NotNull] ColumnHeader columnHeader)
      {
         // The old entry is removed first because Dictionary.Add throws on an existing key. A
         // repeated call therefore replaces the header.
         if (Header.ContainsKey(column))
            Header.Remove(column);
         Header.Add(column, columnHeader);
      }
   }
}
