/*
 * Payroll systems a salary export can target, numbered consecutively from zero.
 */
namespace TellaLin.Enums.Configuration
{
    public enum SalaryExportTarget
    {
        DatevLODAS = 0,

        DatevLohnUndGehalt = 1,

        LexwareLohnUndGehalt = 2,

        SBSLohnPlus = 3,

        GFPImpulsLohnUndGehalt = 4
    }
}
