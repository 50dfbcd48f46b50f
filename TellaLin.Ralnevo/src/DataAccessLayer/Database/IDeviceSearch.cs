namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    #region Using Directives

    using Dao.Core;

    #endregion

    /// <summary>
    ///     An device search.
    /// </summary>
    public interface IDeviceSearch : IDevice, IEntity
    {
        /// <summary>
        ///     Gets or sets the is service requested.
        /// </summary>
        /// <value>True if is service requested, false if not.</value>
        bool IsServiceRequested
        {
            get;
            set;
        }
    }
}
