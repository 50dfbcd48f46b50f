/*
 * Holds one device's serialized data plus display helpers that turn its ping time and enum values
 * into localized text. The text properties are marked IgnoreDataMember, so they are recomputed on
 * each read rather than transmitted. IsValueAccepted uses the same texts for case-insensitive
 * filtering, and ToDeviceDto builds a fresh instance from the persistent fields.
 */
using System;
using System.Runtime.Serialization;
using System.Threading;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Ralnevo.Enums;
using TellaLin.Ralnevo.Client.Resources;

namespace TellaLin.Ralnevo.Entities
{
    [DataContract]
    public class DeviceDto : EntityDto
    {
        [DataMember]
        public string SerialNr { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string Connection { get; set; }
        [DataMember]
        public IpConnectionType IpConnectionType { get; set; }
        [DataMember]
        public DateTime? LastAlivePing { get; set; }
        [DataMember]
        public ServiceRequest ServiceRequest { get; set; }
        [DataMember]
        public DeviceType DeviceType { get; set; }

        /// <summary>
        /// Falls back to three dashes when no ping is recorded; otherwise it formats the value with
        /// the current thread's UI culture, so the text differs per client locale.
        /// </summary>
        [IgnoreDataMember]
        public string LastAlivePingText =>
            LastAlivePing == null
                ? "---"
                : LastAlivePing.Value.ToString(Thread.CurrentThread.CurrentUICulture);

        [IgnoreDataMember]
        public string IpConnectionTypeText
        {
            get
            {
                // Only three connection types map to localized resource strings; any other value
                // gives an empty string rather than null.
                switch (IpConnectionType)
                {
                    case IpConnectionType.Active:
                        return DfServerStrings.IpConnectionType_Active;
                    case IpConnectionType.LegacyPolling:
                        return DfServerStrings.IpConnectionType_LegacyPolling;
                    case IpConnectionType.SemiAutomatic:
                        return DfServerStrings.IpConnectionType_SemiAutomatic;
                    default:
                        return string.Empty;
                }
            }
        }

        [IgnoreDataMember]
        public string ServiceRequestText
        {
            get
            {
                // Four upload requests map to localized resource strings; any other value gives an
                // empty string rather than null.
                switch (ServiceRequest)
                {
                    case ServiceRequest.UploadAll:
                        return DfServerStrings.Service_UploadAll;
                    case ServiceRequest.UploadTransponder:
                        return DfServerStrings.Service_UploadTransponder;
                    case ServiceRequest.UploadInfotexts:
                        return DfServerStrings.Service_UploadInfotexts;
                    case ServiceRequest.UploadBalances:
                        return DfServerStrings.Service_UploadBalances;
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any of the six texts contains filter, compared
        /// case-insensitively under the current culture, checking them in the order shown.
        /// LastAlivePingText is never null, so an empty filter always matches, and a filter such as
        /// "--" matches every device without a recorded ping. A null filter makes IndexOf throw
        /// ArgumentNullException.
        /// </summary>
        public bool IsValueAccepted(string filter)
        {
            if (SerialNr != null && SerialNr.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0)
                return true;
            if (Description != null && Description.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0)
                return true;
            if (Connection != null && Connection.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0)
                return true;
            if (LastAlivePingText != null && LastAlivePingText.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0)
                return true;
            if (IpConnectionTypeText != null && IpConnectionTypeText.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0)
                return true;
            if (ServiceRequestText != null && ServiceRequestText.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0)
                return true;
            return false;
        }

        /// <summary>
        /// Copies the Id, serial number, description, connection and the three enum fields into a
        /// new instance; LastAlivePing is not copied and stays null in the result.
        /// </summary>
        public DeviceDto ToDeviceDto()
        {
            return new DeviceDto
            {
                SerialNr = SerialNr,
                Connection = Connection,
                Description = Description,
                DeviceType = DeviceType,
                IpConnectionType = IpConnectionType,
                ServiceRequest = ServiceRequest,
                Id = Id
            };
        }
    }
}
