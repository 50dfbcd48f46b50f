/*
 * Holds one settings record: a chosen viewing system and three display toggles for weekends,
 * holidays and breaks, each kept in a private field behind a plain getter and setter. Two
 * read-only flags are computed from the stored viewing system on every read rather than stored.
 * The flags cannot both be true, and both are false when any other enum member is set.
 */
using TellaLin.Dao.Core;
using TellaLin.Enums.Settings;

namespace TellaLin.Dao.Settings
{
    /// <summary>
    /// Runtime serialization writes the private fields; the two flags need no storage because they
    /// are rebuilt from viewingSystem.
    /// </summary>
    [System.Serializable]
    public class GalreTroSettingsStub : EntityStub, IGalreTroSettings
    {
        private ViewingSystem viewingSystem;
        private bool showWeekends;
        private bool showHolidays;
        private bool showBreaks;

        public ViewingSystem ViewingSystem
        {
            get
            {
                return viewingSystem;
            }
            set
            {
                viewingSystem = value;
            }
        }

        public bool IsViewingSystem100
        {
            get
            {
                return viewingSystem == ViewingSystem.System100;
            }
        }

        /// <summary>
        /// Example: after ViewingSystem is set to System60, this returns true and
        /// IsViewingSystem100 returns false.
        /// </summary>
        public bool IsViewingSystem60
        {
            get
            {
                return viewingSystem == ViewingSystem.System60;
            }
        }

        public bool ShowWeekends
        {
            get
            {
                return showWeekends;
            }
            set
            {
                showWeekends = value;
            }
        }

        public bool ShowHolidays
        {
            get
            {
                return showHolidays;
            }
            set
            {
                showHolidays = value;
            }
        }

        public bool ShowBreaks
        {
            get
            {
                return showBreaks;
            }
            set
            {
                showBreaks = value;
            }
        }
    }
}
