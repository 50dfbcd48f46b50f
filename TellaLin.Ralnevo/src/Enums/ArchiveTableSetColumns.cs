namespace TellaLin.Ralnevo.Enums
{
    /// <summary>
    ///     An archive table sets columns.
    /// </summary>
    public enum ArchiveTableSetColumns
    {
        /// <summary>
        ///     The usage column.
        /// </summary>
        Usage,

        /// <summary>
        ///     The transponder id column.
        /// </summary>
        TransponderId,

        /// <summary>
        ///     The logged at column.
        /// </summary>
        LoggedTime,

        /// <summary>
        ///     The user for column.
        /// </summary>
        SaveAsName,

        /// <summary>
        ///     The processed at column.
        /// </summary>
        Processed,

        /// <summary>
        ///     The booked to column.
        /// </summary>
        BookedTo,

        /// <summary>
        ///     The serial nr column.
        /// </summary>
        SerialNr,

        /// <summary>
        ///     The device column.
        /// </summary>
        Device,

        /// <summary>
        ///     The error column.
        /// </summary>
        Error
    }
}
