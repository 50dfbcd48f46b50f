/*
 * Is the in-memory counterpart of ArchiveTableSet; unlike that class, Created starts at
 * DateTime.MinValue instead of the current time.
 */
using System;
using TellaLin.Ralnevo.Enums;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    public class ArchiveTableSetStub : PzeTableSetStub, IArchiveTableSet
    {
        public DateTime Created { get; set; }

        public DateTime? Processed { get; set; }

        public string Error { get; set; }

        public LoggingResult Result { get; set; }
    }
}
