/*
 * Tooltip choices 0 to 4; Undefined is 0, so unset values read as Undefined.
 */
namespace TellaLin.Enums.Settings
{
    public enum TpToolTip
    {
        Undefined,
        DontShow,
        ShowOnClick,
        ShowOnMouseOver,
        ShowAlways
    }
}
