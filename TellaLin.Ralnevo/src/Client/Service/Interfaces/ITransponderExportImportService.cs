namespace TellaLin.Ralnevo.Client.Service.Interfaces
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Windows;
    using Ralnevo.Entities;
    using Entities;
    using TellaLin.Enums.Core;
    using TellaLin.Enums.Settings;
    using Wpf.Common.UI.Service;

    #endregion

    /// <summary>
    ///     A transponder export import service.
    /// </summary>
    public interface ITransponderExportImportService : ITellaLinService
    {
        /// <summary>
        ///     Imports the data.
        /// </summary>
        /// <param name="lines">The lines.</param>
        /// <returns>A List of <see cref="TransponderDto" />.</returns>
        List<TransponderDto> ImportData(IEnumerable<string> lines);

        /// <summary>
        ///     Creates the clipboard data.
        /// </summary>
        /// <param name="transponderColumns">The transponder columns.</param>
        /// <param name="transponders">      The transponders.</param>
        /// <param name="viewingSystem">     The viewing system.</param>
        /// <param name="command">       The command.</param>
        /// <returns>A <see cref="IDataObject" />.</returns>
        IDataObject CreateClipboardData(IEnumerable<TransponderColumn> transponderColumns,
                                        IEnumerable<TransponderDto>    transponders,
                                        ViewingSystem                  viewingSystem,
                                        ClipboardCommand               command);
    }
}
