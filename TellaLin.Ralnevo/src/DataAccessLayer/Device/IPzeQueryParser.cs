#region Using Directives

using System.Collections.Specialized;
using TellaLin.Ralnevo.DataAccessLayer.Database;

#endregion

namespace TellaLin.Ralnevo.DataAccessLayer.Device
{

    /// <summary>
    ///     this interface contains all methods to parse the PZE HTTP SEND requests.
    /// </summary>
    public interface IPzeQueryParser
    {
        /// <summary>
        ///     Parses the table set request.
        /// </summary>
        /// <param name="queryString">The query string.</param>
        /// <param name="acceptSendRequest">The accept send request.</param>
        /// <returns>
        ///     Valid <see cref="IPzeTableSet" /> or <c>null</c>.
        /// </returns>
        IPzeTableSet ParseTableSetRequest(NameValueCollection queryString, out bool acceptSendRequest);

        /// <summary>
        ///     Calculates a checksum over the given collection.
        /// </summary>
        /// <param name="collection">The collection.</param>
        int GetCheckSum(NameValueCollection collection);
    }
}
