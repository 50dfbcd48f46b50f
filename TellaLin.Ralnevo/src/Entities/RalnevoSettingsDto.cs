/*
 * Carries the module's global settings: default and special project and task ids, recording
 * precision and transponder id length, two integer periods, info mail options, and three booking
 * restriction flags. Unlike the entity DTOs it has no base class and so no Id.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Ralnevo.Enums;

namespace TellaLin.Ralnevo.Entities
{
    [DataContract]
    public class RalnevoSettingsDto
    {
        [DataMember]
        public Guid DefaultProjectId { get; set; }

        [DataMember]
        public Guid? DefaultTaskId { get; set; }

        [DataMember]
        public Guid ShortBusinessTripProjectId { get; set; }

        [DataMember]
        public int TimeRecordingPrecision { get; set; }

        [DataMember]
        public int TransponderLengthOfId { get; set; }

        [DataMember]
        public int KarenzzeitBeiAnmeldung { get; set; }

        [DataMember]
        public int KarenzzeitBeiAbmeldung { get; set; }

        /// <summary>
        /// Members sharing an Order value are written as a group after lower-ordered members, and
        /// DataContractSerializer sorts them alphabetically within that group.
        /// </summary>
        [DataMember(Order = 370)]
        public InfoMailSending InfoMailSending { get; set; }

        [DataMember(Order = 370)]
        public string SpecificMailAddressForInfoMail { get; set; }

        [DataMember(Order = 420)]
        public Guid SickTemperatureProjectId { get; set; }

        [DataMember(Order = 420)]
        public Guid? SickTemperatureTaskId { get; set; }

        [DataMember(Order = 450)]
        public bool UserCanOnlyBookInBetweenJoiningAndLeaving { get; set; }

        [DataMember(Order = 450)]
        public bool UserCanNotBookOnPlannedAbsence { get; set; }

        [DataMember(Order = 450)]
        public bool UserCanOnlyBookOnRegularWorkdays { get; set; }
        
    }
}
