namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    #region Using Directives

    using Dao.Core;

    #endregion

    /// <summary>
    ///     A transponder search.
    /// </summary>
    public interface ITransponderSearch : ITransponder, IPagingContext, ISearchCriteria, IAuditEntity
    {
        /// <summary>
        ///     Gets or sets the wild card search.
        /// </summary>
        /// <value>The wild card search.</value>
        string UserName
        {
            get; set;
        }
    }
}
