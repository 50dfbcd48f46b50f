/*
 * Combinable import parts; no member is zero, so an empty value matches none of them.
 */
using System;

namespace TellaLin.Enums.Projects
{
    [Flags]
    public enum ImportProjectPart
    {
        ImportProjectCore = 1 << 0,
        ImportProjectTasks = 1 << 1,
        ImportProjectUsers = 1 << 2
    }
}
