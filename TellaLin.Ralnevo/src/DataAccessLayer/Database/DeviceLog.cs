/*
 * Maps one device log entry to DF_DEVICELOG. The Connection and Error setters cut incoming text to
 * the 255-character column length, so long messages are shortened instead of overrunning the
 * column.
 */
using System;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Ralnevo.Enums;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    [Table("DF_DEVICELOG")]
    public class DeviceLog : Entity, IDeviceLog
    {
        private string error;
        private string connection;

        [PropertyName("CREATED")]
        [Required]
        public DateTime Created { get; set; }

        [PropertyName("DESCRIPTION")]
        [PropertyLength(255)]
        public string Description { get; set; }

        [PropertyName("CONNECTION")]
        [PropertyLength(255)]
        [Required]
        public string Connection
        {
            get => connection;
            // Truncates on assignment: a 300-character string keeps its first 255 characters,
            // while null or shorter values are stored unchanged.
            set => connection = value != null && value.Length > 255 ? value.Substring(0, 255) : value;
        }

        [PropertyName("UPLOAD")]
        [Required]
        public UploadType UploadType { get; set; }

        [PropertyName("ERROR")]
        [PropertyLength(255)]
        public string Error
        {
            get => error;
            set => error = value != null && value.Length > 255 ? value.Substring(0, 255) : value;
        }

        /// <summary>
        /// Has the same 32-character length as Device.SerialNr but, unlike that column, is neither
        /// required nor unique.
        /// </summary>
        [PropertyName("SERIAL")]
        [PropertyLength(32)]
        public string SerialNr { get; set; }

        public override IValueObject CreateNewObject()
        {
            return new DeviceLog();
        }
    }
}
