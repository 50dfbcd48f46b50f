namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using Dao.Core;
    using Enums;
    using Module.Infrastructure.DatabaseProvider;

    #endregion

    /// <summary>
    ///     This interface represents a transponder the ralnevo service interacts with.
    /// </summary>
    public interface ITransponder : IEntity
    {
        /// <summary>
        ///     Gets or sets the TellaLin <see cref="TransponderId" /> of the data record.
        /// </summary>
        /// <value>
        ///     The <see cref="TransponderId" />.
        /// </value>
        string TransponderId
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the <see cref="ICoreUser" /> associated with this Transponder.
        /// </summary>
        /// <value>The <see cref="ICoreUser" />.</value>
        ICoreUser User
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the associated user id.
        /// </summary>
        /// <value>
        /// The user id.
        /// </value>
        Guid UserId
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the context.
        /// </summary>
        /// <value>The context.</value>
        ValidFor Context
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the valid <see cref="IDevice" />s the transponder is valid for.
        /// </summary>
        /// <value>The <see cref="IDevice" />s in a list.</value>
        List<IDevice> ValidPzeMasters
        {
            get;
            set;
        }
    }
}
