/*
 * Extension methods that derive recording behaviour from a RecordingMode value.
 */
namespace TellaLin.Enums.Settings
{
    public static class RecordingModeExtension
    {
        #region public functions

        /// <summary>
        /// True for Simple and Orwell; every other mode gives false.
        /// </summary>
        public static bool RecordBreakTimeAsSeparateEntries(this RecordingMode mode)
        {
            return mode == RecordingMode.Simple || mode == RecordingMode.Orwell;
        }

        /// <summary>
        /// Only Orwell gives true.
        /// </summary>
        public static bool PreventManualStopRecording(this RecordingMode mode)
        {
            return mode == RecordingMode.Orwell;
        }

        /// <summary>
        /// Returns userDecision unchanged, whatever the mode.
        /// </summary>
        public static bool AutomaticStartEndLogging(this RecordingMode mode, bool userDecision)
        {
            return userDecision;
        }

        #endregion
    }
}
