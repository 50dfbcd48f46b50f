/*
 * Carries one device log entry: when it was created, the device's description and connection, the
 * upload type and any error text.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Ralnevo.Enums;

namespace TellaLin.Ralnevo.Entities
{
    [DataContract]
    public class DeviceLogDto : EntityDto
    {

        [DataMember]
        public DateTime Created { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Connection { get; set; }

        [DataMember]
        public UploadType UploadType { get; set; }

        [DataMember]
        public string Error { get; set; }

        /// <summary>
        /// The explicit Order places SerialNr after the unordered members when
        /// DataContractSerializer writes the type.
        /// </summary>
        [DataMember(Order = 440)]
        public string SerialNr { get; set; }
    }
}
