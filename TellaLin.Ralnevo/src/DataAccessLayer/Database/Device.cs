/*
 * Maps a reader device to DF_DEVICES: its identification, the settings for an IP or serial
 * connection, the last alive ping and any pending service request. SerialNr and ChannelId are each
 * marked unique and required, so these two values identify a device alongside its id.
 */
using System;
using System.ComponentModel;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Ralnevo.Enums;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    [Table("DF_DEVICES")]
    public class Device : Entity, IDevice
    {
        [PropertyName("DESCRIPTION")]
        [PropertyLength(255)]
        public string Description { get; set; }

        [PropertyName("SERIAL")]
        [PropertyLength(32)]
        [Unique]
        [Required]
        public string SerialNr { get; set; }

        [PropertyName("CONNECTION")]
        public ConnectionType Connection { get; set; }

        [PropertyName("DEVICETYPE")]
        [Required]
        public DeviceType DeviceType { get; set; }

        /// <summary>
        /// Must be unique across devices; DeviceManager.GetNewChannelId looks for a value that no
        /// stored device uses.
        /// </summary>
        [DefaultValue(1)]
        [PropertyName("CHANNEL")]
        [Unique]
        [Required]
        public int ChannelId { get; set; }

        /// <summary>
        /// The length of 15 fits a dotted IPv4 address at its longest, such as 192.168.100.200.
        /// </summary>
        [PropertyLength(15)]
        [PropertyName("IP_ADDRESS")]
        public string IpAddress { get; set; }

        [DefaultValue(8000)]
        [PropertyName("PORT")]
        public int Port { get; set; }

        [DefaultValue(IpConnectionType.SemiAutomatic)]
        [PropertyName("IP_CONNECTION")]
        public IpConnectionType IpConnectionType { get; set; }

        /// <summary>
        /// Nullable, so a device that has never sent a ping has no time here.
        /// </summary>
        [PropertyName("ALIVEPING")]
        public DateTime? LastAlivePing { get; set; }

        [DefaultValue(2)]
        [PropertyName("COM_PORT")]
        public int ComPort { get; set; }

        [DefaultValue(38400)]
        [PropertyName("BAUD")]
        public int BaudRate { get; set; }

        [DefaultValue(ServiceRequest.None)]
        [PropertyName("REQUEST")]
        public ServiceRequest ServiceRequest { get; set; }

        public override IValueObject CreateNewObject()
        {
            return new Device();
        }
    }
}
