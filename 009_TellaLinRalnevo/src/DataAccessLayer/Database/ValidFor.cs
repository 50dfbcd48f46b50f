namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    /// <summary>
    /// Displays which ValidFor is Used.
    /// </summary>
    public enum ValidFor
    {
        /// <summary>
        /// Undefined property.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Should be used if the entry should be shown for all employees.
        /// </summary>
        ValidForAll = 1,

        /// <summary>
        /// Should be used if the entry should be shown for dedicated employees.
        /// </summary>
        ValidForSelected = 2
    }
}
