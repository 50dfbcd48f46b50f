/*
 * The minimal span of an entry: its start, its end and a duration.
 */
using System;

namespace TellaLin.Dao.TimeEntries
{
    public interface ITimeEntryEssentials
    {
        DateTime LogonTime { get; set; }
        DateTime LogoffTime { get; set; }
        double Duration100 { get; set; }
    }
}
