/*
 * Defines the settings contract, on top of IEntity: a writable viewing system, two read-only flags
 * derived from it, and three writable display toggles.
 */
using TellaLin.Dao.Core;
using TellaLin.Enums.Settings;

namespace TellaLin.Dao.Settings
{
    /// <summary>
    /// Implemented by GalreTroSettingsStub.
    /// </summary>
    public interface IGalreTroSettings : IEntity
    {
        ViewingSystem ViewingSystem { get; set; }
        /// <summary>
        /// Read-only, so implementers derive it from ViewingSystem and it cannot be set directly.
        /// </summary>
        bool IsViewingSystem100 { get; }
        bool IsViewingSystem60 { get; }
        bool ShowWeekends { get; set; }
        bool ShowHolidays { get; set; }
        bool ShowBreaks { get; set; }
    }
}
