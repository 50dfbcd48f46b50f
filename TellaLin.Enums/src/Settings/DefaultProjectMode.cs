/*
 * Two default project choices: LastUsedProject is 0 and UserDefinedProject is 1.
 */
namespace TellaLin.Enums.Settings
{
    public enum DefaultProjectMode
    {
        LastUsedProject,
        UserDefinedProject
    }
}
