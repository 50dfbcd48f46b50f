/*
 * A plain property bag that GalreTroGuiProvider fills from the ini section and writes back to it.
 * A key absent from the file leaves its property at the C# default: flags are false, numbers zero,
 * strings null and LastTerminalSync DateTime.MinValue.
 */
using System;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;
using TellaLin.UIDataModel.Settings;

namespace TellaLin.Business.Client
{
    public class RegGalreTroSettings : IRegGalreTroSettings
    {
        public bool AskOnClose { get; set; }
        public string StandardReport { get; set; }
        /// <summary>
        /// Being nullable, it stays null while its key is absent, and the save then skips it. The
        /// other flags default to false and are always written.
        /// </summary>
        public bool? IsTouchSelectionEnabled { get; set; }
        public string ApplicationKey { get; set; }
        /// <summary>
        /// The one property with an explicit default, used when the ini holds no ProductLine;
        /// Factory.ClientApplicationKeys derives from it.
        /// </summary>
        public ProductLine ProductLine { get; set; } = ProductLine.TellaLinPro;
        public ViewingSystem ViewingSystem { get; set; }
        public bool ShowWeekends { get; set; }
        public bool ShowHolidays { get; set; }
        public bool ShowBreaks { get; set; }
        public bool ShowWeekdays { get; set; }
        public bool ShowMissingdays { get; set; }
        public bool ShowTimeEntryPopups { get; set; }
        public bool ShowChanges { get; set; }
        public string ReportFooter { get; set; }
        public DateTime LastTerminalSync { get; set; }
        public int BreakBackgroundColor { get; set; }
        public int BreakTextColor { get; set; }
        public int ActiveBackgroundColor { get; set; }
        public int ActiveTextColor { get; set; }
        public int MissingBackgroundColor { get; set; }
        public int MissingTextColor { get; set; }
        public int UpdatedBackgroundColor { get; set; }
        public int UpdatedTextColor { get; set; }
        public int DataPreviewBackgroundColor { get; set; }
        public int DataPreviewTextColor { get; set; }
    }
}
