namespace TellaLin.Enums.TimeEntries
{
    using System;

    /// <summary>
    /// Describes the issue with an entry
    /// </summary>
    [Flags]
    public enum TimeEntryMarkAs
    {
        /// <summary>
        /// <strong>1</strong>: the entry is paid (must be excluded).
        /// </summary>
        Paid = 1,
        /// <summary>
        /// <strong>2</strong>: the entry is important (must be listed extra).
        /// </summary>
        Important = 2,
        /// <summary>
        /// <strong>4</strong>: the entry is done on site.
        /// </summary>
        Onsite = 4,
        /// <summary>
        /// <strong>8</strong>: the entry is not to be displayed in invoices
        /// </summary>
        NotInvoiced = 8,
    }
}
