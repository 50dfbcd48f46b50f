/*
 * Serializable logging states 0 to 3; Undefined is 0 and so the default.
 */
namespace TellaLin.Enums.TimeEntries
{
    using System;

    [Serializable]
    public enum TimeEntryLoggingState
    {
        Undefined,
        NoActiveEntry,
        WorkTimeLogging,
        BreakTimeLogging
    }
}
