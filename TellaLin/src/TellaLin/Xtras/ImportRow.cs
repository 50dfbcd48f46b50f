using System;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;

namespace TellaLin.Xtras
{
    /// <summary>A time sheet row on its way to a time entry, with the project, task and customer found or to be made.</summary>
    public class ImportRow
    {
        public ImportRow(TimeEntryDto item)
        {
            Item = item;
        }

        public TimeEntryDto Item { get; }

        public Guid ProjectId { get; set; }

        public Guid TaskId { get; set; }

        public Guid CustomerId { get; set; }

        /// <summary>The project that the import makes for the row, or that gets the row's new task.</summary>
        public IProject NewProject { get; set; }

        /// <summary>The customer that the import makes for the row.</summary>
        public ICustomer NewCustomer { get; set; }

        /// <summary>False where the import mode may not make the project or task that the row needs.</summary>
        public bool IsImportable { get; set; } = true;
    }
}
