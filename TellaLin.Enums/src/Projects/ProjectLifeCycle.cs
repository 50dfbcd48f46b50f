/*
 * Project lifecycle stages as bit flags, so several can be combined into one value.
 */
using System;

namespace TellaLin.Enums.Projects
{
    [Flags]
    public enum ProjectLifeCycle
    {
        Undefined = 0,
        Planning = 1 << 0,
        Active = 1 << 1,
        Done = 1 << 2,
        Deleted = 1 << 3
    }
}
