using System;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    /// <summary>
    /// Displays which InfoType is Used.
    /// </summary>
    public enum InfoType
    {
        /// <summary>
        /// Undefined property.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Common Type for an Info Text which is shown on the commin Info Text.
        /// </summary>
        Common = 1,

        /// <summary>
        /// Important Type for an Info Text which is shown on the Important Info Text Popup. This will disable all Keys except OK.
        /// </summary>
        Important = 2
    }
}
