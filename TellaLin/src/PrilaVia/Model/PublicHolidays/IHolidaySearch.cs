/*
 * Search criteria for public holidays: a StartRange to EndRange date window, narrowed to one
 * country and one district by Guid.
 */
using System;
using TellaLin.Dao.Core;

namespace PrilaVia.Model.PublicHolidays
{
    public interface IHolidaySearch : ISearchCriteria
    {
        DateTime EndRange { get; set; }
        DateTime StartRange { get; set; }
        Guid CountryId { get; set; }
        Guid DistrictId { get; set; }
    }
}
