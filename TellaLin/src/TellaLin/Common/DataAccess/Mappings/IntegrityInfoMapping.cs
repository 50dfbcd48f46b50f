/*
 * Turns a mapper integrity result into the IIntegrityInfo interface by copying its table, column
 * and message.
 */
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Common.DataAccess.Mappings
{
    public static class IntegrityInfoMapping
    {
        /// <summary>
        /// Private, so callers get only the interface.
        /// </summary>
        private class IntegrityInfo : IIntegrityInfo
        {
            public string TableName { get; set; }
            public string ColumnName { get; set; }
            public string Message { get; set; }
        }

        public static IIntegrityInfo ToIntegrityInfo(this IntegrityResult result)
            => new IntegrityInfo { TableName = result.Table, ColumnName = result.Column, Message = result.Message };
    }
}
