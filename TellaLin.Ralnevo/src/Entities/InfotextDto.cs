/*
 * Carries an info text with its type, optional validity dates, and a ValidFor setting plus a list
 * each for users and for devices; the device list reuses DeviceDto.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Ralnevo.Enums;

namespace TellaLin.Ralnevo.Entities
{
    [DataContract]
    public class InfotextDto : EntityDto
    {
        [DataMember]
        public InfoType InfoType { get; set; }

        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public ValidFor UserContext { get; set; }

        [DataMember]
        public List<UserProfileDto> Users { get; set; }

        [DataMember]
        public DateTime? ValidSince { get; set; }

        [DataMember]
        public DateTime? ValidUntil { get; set; }

        [DataMember]
        public ValidFor DeviceContext { get; set; }

        [DataMember]
        public List<DeviceDto> ValidPzeMasters { get; set; }
    }
}
