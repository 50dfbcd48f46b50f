using System;
using TellaLin.Dao.Core;
using TellaLin.Ralnevo.Enums;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    /// <summary>
    /// Also the default search for SearchDeviceLog: MinValue date, empty texts and NotDefined match
    /// everything.
    /// </summary>
    public class DeviceLogStub : EntityStub, IDeviceLog
    {
        public DateTime Created { get; set; }

        public string Description { get; set; }

        public string Connection { get; set; }

        public UploadType UploadType { get; set; }

        public string Error { get; set; }

        public string SerialNr { get; set; }
    }
}
