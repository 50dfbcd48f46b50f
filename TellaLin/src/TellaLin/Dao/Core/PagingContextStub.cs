/*
 * Serializable audit-entity base for paged search criteria, holding the paging window in plain
 * backing fields.
 */
using System;

namespace TellaLin.Dao.Core
{
    [Serializable]
    public class PagingContextStub : AuditEntityStub, IPagingContext
    {
        private int firstRow = 0;
        public int FirstRow
        {
            get
            {
                return firstRow;
            }
            set
            {
                this.firstRow = value;
            }
        }

        /// <summary>
        /// LastRow starts at int.MaxValue and FirstRow at 0, so a context nobody adjusts spans the
        /// full int row range.
        /// </summary>
        private int lastRow = int.MaxValue;
        public int LastRow
        {
            get
            {
                return lastRow;
            }
            set
            {
                this.lastRow = value;
            }
        }
        private int rowCount = 0;
        public int RowCount
        {
            get
            {
                return rowCount;
            }
            set
            {
                this.rowCount = value;
            }
        }

    }
}
