/*
 * Module flags; Backend is zero, so HasFlag(Backend) is true for every value.
 */
using System;

namespace TellaLin.Enums.Modules
{
    [Flags]
    public enum ModuleType
    {
        Backend = 0,
        Desktop = 1 << 0,
        Mobile = 1 << 1,
        ClickOnce = 1 << 2
    }
}
