/*
 * A serializable position: an address text, an accuracy, and longitude and latitude as doubles,
 * which the time logging start and end calls take.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.Core.Dto
{
    [DataContract]
    public class GeoLocationDto
    {
        [DataMember]
        public string GeoAddress { get; set; }

        [DataMember]
        public double GeoAccuracy { get; set; }

        [DataMember]
        public double Longitude { get; set; }

        [DataMember]
        public double Latitude { get; set; }
    }
}
