/*
 * Extends ISalaryExport with an export target and two numbers kept as strings.
 */
using TellaLin.Enums.Configuration;

namespace TellaLin.Dao.Settings
{
    public interface IGlobalSalaryExport : ISalaryExport
    {
        SalaryExportTarget ExportTarget { get; set; }
        string AccountendNo { get; set; }
        string ClientNo { get; set; }
    }
}
