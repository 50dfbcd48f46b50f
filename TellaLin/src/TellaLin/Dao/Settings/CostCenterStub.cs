/*
 * Settable ICostCenter holding the cost center strings for sickness, leave, official bank
 * holidays, corrections and special leave.
 */
namespace TellaLin.Dao.Settings
{
    public class CostCenterStub : ICostCenter
    {
        public string SicknessCostcenter { get; set; }
        public string LeaveCostcenter { get; set; }
        public string OfficialBankHolidayCostCenter { get; set; }
        public string CorrectionCostCenter { get; set; }
        public string SpecialLeaveCostCenter { get; set; }
    }
}
