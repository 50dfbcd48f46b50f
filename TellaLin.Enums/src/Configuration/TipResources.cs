/*
 * Tip resource keys; the only member, MonthEndClosing, is zero and so the default.
 */
namespace TellaLin.Enums.Configuration
{
    public enum TipResources
    {
        MonthEndClosing = 0
    }
}
