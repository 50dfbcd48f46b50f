using System;
using TellaLin.Dao.Core;
using TellaLin.Enums.PublicHolidays;

namespace TellaLin.Dao.Holidays
{
    /// <summary>
    /// A public holiday for a country and an optional region. Its date rule depends on
    /// PublicHolidayType.
    /// </summary>
    public interface IPublicHoliday : IEntity
    {
        #region referencing countries and regions

        Guid CountryId { get; set; }
        string Country { get;  set; }
        Guid? RegionId { get; set; }
        string Region { get;  set; }
        string Name { get; set; }

        #endregion

        #region validity

        /// <summary>
        /// Null bounds leave the validity open on that side.
        /// </summary>
        int? ValidSinceYear { get; set; }
        int? ValidUntilYear { get; set; }
        bool IsHalfDay { get; set; }

        #endregion

        #region calculations

        PublicHolidayType PublicHolidayType { get; set; }

	    /// <summary>
		/// Contains the fix date, eg: Christmas 25.12
		/// For Easter etc leave time cannot be calculated yet. Use GetDate(...) method.
		/// </summary>
		DateTime Date { get; set; }

		/// <summary>
		/// If true then the weekday will be inverted. So the easter monday will be easter sunday.
		/// </summary>
		bool Reverse { get; set; }

		/// <summary>
		/// Only for numbered weekday types. Eg: the first sunday in March.
		/// </summary>
		int Number { get; set; }

		/// <summary>
		/// Only for weekday after date. Eg: the sunday after Christmas december 25.
		/// </summary>
		DayOfWeek Weekday { get; set; }

		/// <summary>
		/// Only needed for formulations like "the second monday after easter" referencing to the holiday easter.
		/// </summary>
		IPublicHoliday ReferencedHoliday { get; set; }

		/// <summary>
		/// Shows if the computed holiday is valid.
		/// </summary>
		string ValidationInformation { get; set; }
		#endregion
    }
}
