/*
 * Adds the export target and the accountant and client numbers to the shared salary export
 * settings.
 */
using TellaLin.Enums.Configuration;

namespace TellaLin.Dao.Settings
{
    public class GlobalSalaryExportStub : SalaryExportStub, IGlobalSalaryExport
    {
        public SalaryExportTarget ExportTarget { get; set; }
        public string AccountendNo { get; set; }
        public string ClientNo { get; set; }
    }
}
