#region Using Directives

#endregion

namespace TellaLin.Ralnevo.Enums
{
    /// <summary>
    ///     The type of an <see cref="Infotext" />.
    /// </summary>
    public enum InfoType
    {
        /// <summary>
        ///     The type is undefined.
        /// </summary>
        Undefined = 0,

        /// <summary>
        ///     The type is common.
        /// </summary>
        Common = 1,

        /// <summary>
        ///     The type is important.
        /// </summary>
        Important = 2,
    }
}
