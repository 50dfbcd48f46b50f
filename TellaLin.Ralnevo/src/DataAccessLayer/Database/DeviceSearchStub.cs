/*
 * Holds device search criteria: every device field plus a flag that selects devices with any
 * pending service request.
 */
namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    public class DeviceSearchStub : DeviceStub, IDeviceSearch
    {
        public bool IsServiceRequested { get; set; }
    }
}
