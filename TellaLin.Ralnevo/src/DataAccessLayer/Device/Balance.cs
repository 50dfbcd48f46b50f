/*
 * Immutable pair of a transponder id and its balance as text, both set only by the constructor.
 */
namespace TellaLin.Ralnevo.DataAccessLayer.Device
{
    public class Balance
    {
        public string TransponderId { get; }

        public string BalanceText { get; }

        public Balance( string transponderId, string balanceText )
        {
            TransponderId = transponderId;
            BalanceText = balanceText;
        }
    }
}
