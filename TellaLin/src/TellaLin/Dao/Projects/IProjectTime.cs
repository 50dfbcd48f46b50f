/*
 * Extends IProjectUser with a nullable date, hours worked and available work.
 */
using System;
using TellaLin.Dao.Core;

namespace TellaLin.Dao.Projects
{
    public interface IProjectTime : IProjectUser
    {
        DateTime? Date { get; set; }
        double HoursWorked { get; set; }
        double AvailableWork { get; set; }
    }
}
