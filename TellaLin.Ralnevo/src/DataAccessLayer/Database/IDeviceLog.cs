#region Using Directives

using System;
using TellaLin.Dao.Core;
using TellaLin.Ralnevo.Enums;

#endregion

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    /// <summary>
    ///     This interface describes a single entity of the device log.
    /// </summary>
    public interface IDeviceLog : IEntity
    {
        /// <summary>
        ///     Gets or sets the created time.
        /// </summary>
        /// <value>
        ///     The created time.
        /// </value>
        DateTime Created
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the description.
        /// </summary>
        /// <value>
        ///     The description.
        /// </value>
        string Description
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the connection.
        /// </summary>
        /// <value>
        ///     The connection.
        /// </value>
        string Connection
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the type of the upload.
        /// </summary>
        /// <value>
        ///     The type of the upload.
        /// </value>
        UploadType UploadType
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the error.
        /// </summary>
        /// <value>
        ///     The error.
        /// </value>
        string Error
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the serial number of the device.
        /// </summary>
        /// <value>
        ///     The serial nr.
        /// </value>
        string SerialNr
        {
            get;
            set;
        }
    }
}
