namespace TellaLin.Ralnevo.Client.Service.Interfaces
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Windows;
    using Ralnevo.Entities;
    using Ralnevo.Enums;
    using TellaLin.Enums.Core;
    using TellaLin.Enums.Settings;

    #endregion

    /// <summary>
    ///     A archive table set export service.
    /// </summary>
    public interface IArchiveTableSetExportService
    {
        /// <summary>
        ///     Creates the clipboard data.
        /// </summary>
        /// <param name="archiveColumns">The archive columns.</param>
        /// <param name="archive">       The archive.</param>
        /// <param name="viewingSystem"> The viewing system.</param>
        /// <param name="command">       The command.</param>
        /// <returns>A <see cref="IDataObject" />.</returns>
        IDataObject CreateClipboardData(IEnumerable<ArchiveTableSetColumns> archiveColumns,
                                        IEnumerable<ArchiveTableSetDto>     archive,
                                        ViewingSystem                       viewingSystem,
                                        ClipboardCommand                    command);
    }
}
