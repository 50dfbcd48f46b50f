/*
 * Describes a district entity: its name, a general list of official holidays, one property for
 * each Easter-related holiday, and arrays for fixed dates, numbered weekdays and weekdays after a
 * date or another holiday. ICountry extends this interface, so a country carries the same holiday
 * set as its districts.
 */
using System.Collections.Generic;
using TellaLin.Dao.Core;

namespace PrilaVia.Model.PublicHolidays
{
	/// <summary>
	/// Defines all arttributes for the district entity.
	/// </summary>
	public interface IDistrict : IEntity
	{
		#region Public Properties
			
		string Name { get; set; }

		List<IOfficialHoliday> OfficialHolidays { get; set; }

     	IEasterDay EasterDay { get; set; }

        IEasterMonday EasterMonday { get; set; }


        IAscension Ascension { get; set; }

        IAshWednesday AshWednesday { get; set; }

        ICorpusChristi CorpusChristi { get; set; }

        IGoodFriday GoodFriday { get; set; }

        IPentecost Pentecost { get; set; }

        IShroveTuesday ShroveTuesday { get; set; }

        IFixHoliday[] FixHolidays { get; set; }

        INumberedWeekday[] NumberedWeekdays { get; set; }

        IWeekdayAfterDate[] WeekdayAfterDate { get; set; }

        /// <summary>
        /// Typed as IWeekdayAfterHoliday, so each entry names its own Reference holiday.
        /// </summary>
        IWeekdayAfterHoliday[ ] WeekdayAfterEastern { get; set; }

	
		#endregion
	}
}
