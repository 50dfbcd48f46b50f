/*
 * Base data contract that gives each derived DTO a serialized Guid Id.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.Core.Dto
{
    [DataContract]
    public class EntityDto
    {
        [DataMember]
        public Guid Id { get; set; }
    }
}
