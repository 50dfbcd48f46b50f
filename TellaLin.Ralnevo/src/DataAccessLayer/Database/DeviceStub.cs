/*
 * Is an in-memory IDevice carrier and the base of DeviceSearchStub. Unlike Device it has no column
 * mapping or default values, so Port, BaudRate, ComPort and ChannelId start at zero. It also has a
 * DeviceId property that Device does not map.
 */
using System;
using TellaLin.Dao.Core;
using TellaLin.Ralnevo.Enums;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    public class DeviceStub : EntityStub, IDevice
    {
        public string Description { get; set; }

        public string SerialNr { get; set; }

        public ConnectionType Connection { get; set; }

        public DeviceType DeviceType { get; set; }

        public string IpAddress { get; set; }

        public int Port { get; set; }

        public int DeviceId { get; set; }

        public IpConnectionType IpConnectionType { get; set; }

        public DateTime? LastAlivePing { get; set; }

        public int ChannelId { get; set; }

        public int ComPort { get; set; }

        public int BaudRate { get; set; }

        public ServiceRequest ServiceRequest { get; set; }
    }
}
