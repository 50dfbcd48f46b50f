namespace TellaLin.Ralnevo.DataAccessLayer.Device
{
    /// <summary>
    /// Status of the connection which is used for the transaction.
    /// </summary>
    public enum ConnectionStatus
    {
        /// <summary>
        /// Error has to be set if an error happend during the opening process.
        /// </summary>
        Error = -1,

        /// <summary>
        /// Closed has to be set if the connection is closed.
        /// </summary>
        Closed = 0,

        /// <summary>
        /// Opend has to be set if the connection is opend.
        /// </summary>
        Opend = 1,
    }
}
