/*
 * Builds export rows from archived booking records, one text cell for each requested column in the
 * caller's order, and supplies localized header labels for the same columns. InitBinding registers
 * the service as a singleton so the interface can be resolved from the IoC kernel. GetHeaderValue
 * and ExportToLine both handle the same nine columns, so a header row and its data rows line up
 * cell for cell. Importing is not supported.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using PrilaVia.Utils.IoC;

using TellaLin.Ralnevo.Client.Service.Interfaces;
using TellaLin.Ralnevo.Entities;
using TellaLin.Ralnevo.Enums;
using TellaLin.Ralnevo.Client.Resources;
using TellaLin.Enums.Settings;
using TellaLin.Wpf.Common.UI.Service;

namespace TellaLin.Ralnevo.Client.Service
{
    public class ArchiveTableSetExportService : BaseExportImportService<ArchiveTableSetColumns, ArchiveTableSetDto>, IArchiveTableSetExportService
    {
        /// <summary>
        /// Static, so one flag is shared by every instance; it is set only after Bind returns, so a
        /// failed Bind leaves it false and the next call tries again.
        /// </summary>
        private static bool isInitialized;

        /// <summary>
        /// Registers this service as a singleton in the IoC kernel only once; the flag is not
        /// thread-safe.
        /// </summary>
        public static void InitBinding()
        {
            if (isInitialized) return;
            // Singleton scope makes every later resolve of the interface return the same instance.
            IoC.Kernel.Bind<IArchiveTableSetExportService>().To(typeof(ArchiveTableSetExportService)).InSingletonScope();
            isInitialized = true;
        }

        /// <inheritdoc />
        protected override string GetHeaderValue(ArchiveTableSetColumns headerColumn)
        {
            // Each of the nine column values has its own header resource, so the header text
            // follows the resource language rather than the enum name.
            switch (headerColumn)
            {
                case ArchiveTableSetColumns.Usage:
                    return LogonProtocolResource.HeaderUsage;
                case ArchiveTableSetColumns.TransponderId:
                    return LogonProtocolResource.HeaderTransponderId;
                case ArchiveTableSetColumns.LoggedTime:
                    return LogonProtocolResource.HeaderLoggedTime;
                case ArchiveTableSetColumns.SaveAsName:
                    return LogonProtocolResource.HeaderSaveAsName;
                case ArchiveTableSetColumns.Processed:
                    return LogonProtocolResource.HeaderProcessed;
                case ArchiveTableSetColumns.BookedTo:
                    return LogonProtocolResource.HeaderBookedTo;
                case ArchiveTableSetColumns.SerialNr:
                    return LogonProtocolResource.HeaderSerialNr;
                case ArchiveTableSetColumns.Device:
                    return LogonProtocolResource.HeaderDevice;
                case ArchiveTableSetColumns.Error:
                    return LogonProtocolResource.HeaderError;
                default:
                    // An unknown column value, such as a cast integer outside the enum, fails here
                    // instead of producing an empty header.
                    throw new ArgumentOutOfRangeException(nameof(headerColumn));
            }
        }

        /// <inheritdoc />
        public override List<string> ExportToLine(IEnumerable<ArchiveTableSetColumns> archiveColumns, ArchiveTableSetDto archive, ViewingSystem viewingSystem)
        {
            // Both arguments are checked before any cell is built, so a null never yields a
            // partial row.
            if (archiveColumns == null)
                throw new ArgumentNullException(nameof(archiveColumns));
            if (archive == null)
                throw new ArgumentNullException(nameof(archive));
            // The row gets one entry per element of archiveColumns, in that order. A column listed
            // twice gives two identical cells, and an empty column list gives an empty row.
            var row = new List<string>();
            foreach (ArchiveTableSetColumns archiveColumn in archiveColumns)
            {
                switch (archiveColumn)
                {
                    case ArchiveTableSetColumns.Usage:
                        // Usage values other than check-in, check-out and entrance are written as
                        // "--".
                        switch (archive.Usage)
                        {
                            case TimeEntryUsage.Start:
                                row.Add(LogonProtocolResource.CheckIn);
                                break;
                            case TimeEntryUsage.End:
                                row.Add(LogonProtocolResource.CheckOut);
                                break;
                           case TimeEntryUsage.Entrance:
                                row.Add(LogonProtocolResource.Entrance);
                                break;
                            default:
                                row.Add("--");
                                break;
                        }
                        break;
                    case ArchiveTableSetColumns.TransponderId:
                        // String fields here and below are added as stored, so a null value stays
                        // a null entry in the list; only Processed swaps a missing value for
                        // String.Empty.
                        row.Add(archive.TransponderId);
                        break;
                    case ArchiveTableSetColumns.LoggedTime:
                        // Times are formatted in the current UI culture, so the exported text
                        // depends on the user's language settings.
                        row.Add(archive.LoggedTime.ToString(Thread.CurrentThread.CurrentUICulture));
                        break;
                    case ArchiveTableSetColumns.SaveAsName:
                        row.Add(archive.SaveAsName);
                        break;
                    case ArchiveTableSetColumns.Processed:
                        // An unprocessed entry produces an empty cell, so the row keeps its column
                        // count.
                        row.Add(archive.Processed != null
                            ? archive.Processed.Value.ToString(Thread.CurrentThread.CurrentUICulture)
                            : String.Empty);
                        break;
                    case ArchiveTableSetColumns.BookedTo:
                        row.Add(archive.BookedTo);
                        break;
                    case ArchiveTableSetColumns.Error:
                        row.Add(archive.Error);
                        break;
                    case ArchiveTableSetColumns.SerialNr:
                        row.Add(archive.SerialNr);
                        break;
                    case ArchiveTableSetColumns.Device:
                        row.Add(archive.Device);
                        break;
                    default:
                        // A column without a case here throws an exception, so new enum values
                        // need a case in both switches.
                        throw new ArgumentOutOfRangeException();
                }
            }

            // The returned list is new on every call, so callers may change it without affecting
            // other rows.
            return row;
        }

        /// <summary>
        /// This export service cannot import; calling this method always throws an exception.
        /// </summary>
        public override ArchiveTableSetDto ImportFromLine(IEnumerable<ArchiveTableSetColumns> headerColumns, IEnumerable<string> values)
        {
            throw new NotSupportedException();
        }
    }
}
