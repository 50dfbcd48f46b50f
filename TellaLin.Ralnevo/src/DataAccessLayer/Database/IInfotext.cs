#region Using Directives

using System;
using System.Collections.Generic;
using TellaLin.Dao.Core;
using TellaLin.Ralnevo.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

#endregion

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    /// <summary>
    ///     <see cref="IInfotext" /> represents an infotext that will be displayed on one or many
    ///     Ralnevo PZE Masters.
    /// </summary>
    public interface IInfotext : IEntity
    {
        /// <summary>
        ///     Gets or sets the infotype.
        /// </summary>
        /// <value>
        ///     The infotype.
        /// </value>
        InfoType InfoType
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the text.
        /// </summary>
        /// <value>
        ///     The text.
        /// </value>
        string Text
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the context of the user the infotext is send to.
        /// </summary>
        /// <value>
        /// The user context.
        /// </value>
        ValidFor UserContext
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the users this infotext relates to.
        /// </summary>
        /// <value>
        /// The users.
        /// </value>
        List<ICoreUser> Users
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the date after when this infotext is valid.
        /// </summary>
        /// <value>
        ///     The valid since.
        /// </value>
        DateTime? ValidSince
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the date until this infotext is valid.
        /// </summary>
        /// <value>
        ///     The valid until.
        /// </value>
        DateTime? ValidUntil
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the context of the device this info text is send to.
        /// </summary>
        /// <value>
        /// The device context.
        /// </value>
        ValidFor DeviceContext
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the devices this infotext should be valid for.
        /// </summary>
        /// <value>
        /// The valid pze masters.
        /// </value>
        List<IDevice> ValidPzeMasters
        {
            get;
            set;
        }
    }
}
