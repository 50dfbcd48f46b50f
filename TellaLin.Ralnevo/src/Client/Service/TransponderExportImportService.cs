/*
 * Converts transponder records to and from rows of strings, with one string per column, for a
 * generic export/import base class. ExportToLine reads the requested columns from a TransponderDto
 * in the order given. ImportFromLine builds a new TransponderDto by pairing header columns with
 * values by position. GetHeaderValue supplies the resource text for each column. InitBinding
 * registers the class as the singleton implementation of its interface in the IoC kernel, doing so
 * once while the static flag is set.
 */
using PrilaVia.Utils.IoC;
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Enums.Settings;
using TellaLin.Wpf.Common.UI.Service;

namespace TellaLin.Ralnevo.Client.Service
{
    public class TransponderExportImportService : BaseExportImportService<Entities.TransponderColumn, Ralnevo.Entities.TransponderDto>, Interfaces.ITransponderExportImportService
    {
        /// <summary>
        /// Set after the first binding, so later InitBinding calls return at once and do not
        /// register the interface a second time.
        /// </summary>
        private static bool isInitialized;

        public static void InitBinding()
        {
            if (isInitialized) return;
            IoC.Kernel.Bind<Interfaces.ITransponderExportImportService>().To(typeof(TransponderExportImportService)).InSingletonScope();
            isInitialized = true;
        }

        /// <summary>
        /// Returns one entry per requested column, in the same order, so a column listed twice
        /// yields its value twice. transponder.User must be non-null whenever LogonName or UserName
        /// is requested.
        /// </summary>
        public override List<string> ExportToLine(IEnumerable<Entities.TransponderColumn> transponderColumns, Ralnevo.Entities.TransponderDto transponder, ViewingSystem viewingSystem)
        {
            if (transponderColumns == null) throw new ArgumentNullException("transponderColumns");
            if (transponder == null) throw new ArgumentNullException("transponder");

            List<string> list = new List<string>();
            foreach (Entities.TransponderColumn column in transponderColumns)
            {
                switch (column)
                {
                    case Entities.TransponderColumn.LogonName:
                        list.Add(transponder.User.LogonName);
                        break;

                    case Entities.TransponderColumn.UserName:
                        list.Add(transponder.User.UserName);
                        break;

                    case Entities.TransponderColumn.TransponderId:
                        list.Add(transponder.TransponderId);
                        break;

                    // Any column value outside the three handled cases stops the export with an
                    // exception rather than leaving a gap in the row.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return list;
        }

        public override Ralnevo.Entities.TransponderDto ImportFromLine(IEnumerable<Entities.TransponderColumn> headerColumns, IEnumerable<string> valueColumns)
        {
            if (headerColumns == null) throw new ArgumentNullException("headerColumns");
            if (valueColumns == null) throw new ArgumentNullException("valueColumns");

            Entities.TransponderColumn[] columns = headerColumns.ToArray();
            string[] values = valueColumns.ToArray();
            // Headers and values are paired by index and any surplus on the longer side is
            // ignored; for example, 3 headers and 2 values fill only the first two columns.
            int count = Math.Min(columns.Length, values.Length);
            // Every import starts from a fresh DTO with an empty user profile and context
            // ValidForAll, so any column missing from the line keeps these defaults.
            Ralnevo.Entities.TransponderDto transponder = new Ralnevo.Entities.TransponderDto()
            {
                ValidPzeMasters = null,
                User = new Core.Services.AuthenticationService.Dto.UserProfileDto(),
                Context = Ralnevo.Enums.ValidFor.ValidForAll
            };

            for (int i = 0; i < count; i++)
            {
                // Null or empty cells are skipped before the column is checked, so an unknown
                // column with an empty value does not throw. If a column appears twice, the later
                // non-empty value wins.
                if (string.IsNullOrEmpty(values[i])) continue;
                switch (columns[i])
                {
                    case Entities.TransponderColumn.LogonName:
                        transponder.User.LogonName = values[i];
                        break;

                    case Entities.TransponderColumn.UserName:
                        transponder.User.UserName = values[i];
                        break;

                    case Entities.TransponderColumn.TransponderId:
                        transponder.TransponderId = values[i];
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return transponder;
        }

        /// <summary>
        /// Maps each column to its text in TransponderResource; it handles the same three columns
        /// as the two methods above, and any other value throws.
        /// </summary>
        protected override string GetHeaderValue(Entities.TransponderColumn columnEnum)
        {
            switch (columnEnum)
            {
                case Entities.TransponderColumn.LogonName:
                    return TellaLin.Ralnevo.Client.Resources.TransponderResource.LogonName;

                case Entities.TransponderColumn.UserName:
                    return TellaLin.Ralnevo.Client.Resources.TransponderResource.UserName;

                case Entities.TransponderColumn.TransponderId:
                    return TellaLin.Ralnevo.Client.Resources.TransponderResource.TransponderId;

                default:
                    throw new ArgumentOutOfRangeException("columnEnum", columnEnum, null);
            }
        }
    }
}
