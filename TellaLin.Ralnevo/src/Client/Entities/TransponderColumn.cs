namespace TellaLin.Ralnevo.Client.Entities
{
    /// <summary>
    ///     A transponder coumns enum.
    /// </summary>
    public enum TransponderColumn
    {
        /// <summary>
        ///     The logon name column.
        /// </summary>
        LogonName,

        /// <summary>
        ///     The user name column.
        /// </summary>
        UserName,

        /// <summary>
        ///     The transponder id column.
        /// </summary>
        TransponderId
    }
}
