/*
 * Outcome of an offer request; Error is zero and so the default value.
 */
namespace TellaLin.Enums.Licenses
{
    public enum RequestOfferResult
    {
        Error = 0,
        NoUpgradeNecessary = 1,
        AutomaticOffer = 2,
        ManualOffer = 3
    }
}
