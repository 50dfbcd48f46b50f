/*
 * A data contract for a transponder: its id, its assigned user, its validity scope, the PZE master
 * devices it is valid for, and its license flag. ValidationContext is not serialized and builds a
 * localized display text from Context and ValidPzeMasters on each read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Ralnevo.Enums;
using TellaLin.Ralnevo.Client.Resources;

namespace TellaLin.Ralnevo.Entities
{
    [DataContract]
    public class TransponderDto : EntityDto
    {
        [DataMember]
        public string TransponderId { get; set; }

        [DataMember]
        public UserProfileDto User { get; set; }

        [DataMember]
        public ValidFor Context { get; set; }

        [DataMember]
        public List<DeviceDto> ValidPzeMasters { get; set; }

        [DataMember]
        public bool IsLicensed { get; set; }

        [IgnoreDataMember]
        public string ValidationContext
        {
            get
            {
                // ValidForAll wins over the device list. Otherwise a null or empty list shows the
                // "none" text, and a list of two devices "Gate A" and "Gate B" shows "Gate A; Gate
                // B".
                if (Context == ValidFor.ValidForAll)
                {
                    return DfServerStrings.ValidFor_All_Employees;
                }
                else if (ValidPzeMasters == null || !ValidPzeMasters.Any())
                {
                    return DfServerStrings.ValidFor_None_Devices;
                }
                else
                {
                    return string.Join("; ", ValidPzeMasters.Select(d => d.Description));
                }
            }
        }
    }
}
