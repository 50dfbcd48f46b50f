/*
 * Settings contract holding five cost-center identifiers, each kept as a read-write string.
 */
namespace TellaLin.Dao.Settings
{
    public interface ICostCenter
    {
        string SicknessCostcenter { get; set; }
        string LeaveCostcenter { get; set; }
        string OfficialBankHolidayCostCenter { get; set; }
        string CorrectionCostCenter { get; set; }
        string SpecialLeaveCostCenter { get; set; }
    }
}
