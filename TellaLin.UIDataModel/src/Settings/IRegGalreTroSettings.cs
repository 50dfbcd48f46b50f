/*
 * Contract for general application settings: close confirmation, standard report, product line and
 * viewing system, which kinds of days and entries the views show, a report footer, the last
 * terminal sync time, and colors.
 */
using System;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;

namespace TellaLin.UIDataModel.Settings
{
   public interface IRegGalreTroSettings
   {
      bool AskOnClose { get; set; }

      string StandardReport { get; set; }

      /// <summary>
      /// Nullable, so null is a third state next to true and false.
      /// </summary>
      bool? IsTouchSelectionEnabled { get; set; }

      string ApplicationKey { get; set; }

      ProductLine ProductLine { get; set; }

      ViewingSystem ViewingSystem { get; set; }

      bool ShowWeekends { get; set; }

      bool ShowHolidays { get; set; }

      bool ShowBreaks { get; set; }

      bool ShowWeekdays { get; set; }

      bool ShowMissingdays { get; set; }

      bool ShowTimeEntryPopups { get; set; }

      bool ShowChanges { get; set; }

      string ReportFooter { get; set; }

      DateTime LastTerminalSync { get; set; }

      /// <summary>
      /// Colors are plain ints, one background and text pair per row state.
      /// </summary>
      int BreakBackgroundColor { get; set; }

      int BreakTextColor { get; set; }

      int ActiveBackgroundColor { get; set; }

      int ActiveTextColor { get; set; }

      int MissingBackgroundColor { get; set; }

      int MissingTextColor { get; set; }

      int UpdatedBackgroundColor { get; set; }

      int UpdatedTextColor { get; set; }

      int DataPreviewBackgroundColor { get; set; }

      int DataPreviewTextColor { get; set; }
   }
}
