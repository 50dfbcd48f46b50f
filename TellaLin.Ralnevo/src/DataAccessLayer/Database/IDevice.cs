#region Using Directives

using TellaLin.Dao.Core;
using System;
using TellaLin.Ralnevo.Enums;

#endregion

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    /// <summary>
    ///     This interface describes a single device that is <see cref="SerialNr" />.
    /// </summary>
    public interface IDevice : IEntity
    {
        /// <summary>
        ///     Gets or sets the <see cref="Description" />.
        /// </summary>
        /// <value>
        ///     The <see cref="Description" />.
        /// </value>
        string Description
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the <see cref="SerialNr" />.
        /// </summary>
        /// <value>
        ///     The <see cref="SerialNr" />.
        /// </value>
        string SerialNr
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the connection type.
        /// </summary>
        /// <value>
        ///     The connection type.
        /// </value>
        ConnectionType Connection
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the type of the device.
        /// </summary>
        /// <value>
        ///     The type of the device.
        /// </value>
        DeviceType DeviceType
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the IP address.
        /// </summary>
        /// <value>
        ///     The IP address.
        /// </value>
        string IpAddress
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the Port.
        /// </summary>
        /// <value>
        ///     The port.
        /// </value>
        int Port
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the type of the IP connection.
        /// </summary>
        /// <value>
        ///     The type of the IP connection.
        /// </value>
        IpConnectionType IpConnectionType
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the last alive ping.
        /// </summary>
        /// <value>
        ///     The last alive ping.
        /// </value>
        DateTime? LastAlivePing
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the channel id.
        /// </summary>
        /// <value>
        ///     The channel id.
        /// </value>
        int ChannelId
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the com port.
        /// </summary>
        /// <value>
        ///     The com port.
        /// </value>
        int ComPort
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the baud rate.
        /// </summary>
        /// <value>
        ///     The baud rate.
        /// </value>
        int BaudRate
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the service request.
        /// </summary>
        /// <value>
        ///     The service request.
        /// </value>
        ServiceRequest ServiceRequest
        {
            get;
            set;
        }
    }
}
