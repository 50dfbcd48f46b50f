namespace PrilaVia.Model.PublicHolidays
{
	/// <summary>
	/// Defines all arttributes for an official holiday that has a number, month & weekday like fourth wednesday in december.
	/// </summary>
	public interface INumberedWeekday : INumberedHoliday
	{
		#region Public Properties
			
		/// <summary>
		/// Weekday is a number between (0 = Sunday, 1 = Monday ... 6 = Saturday)
		/// The date.DayOfWeek function returns the periods as enums. 
		/// However this version should be avoided. Thus in the database we work with numbers.
		/// If it should be replaced with enums the following function can be used:
		/// Convert.ToInt32 (dt.DayOfWeek);
		/// </summary>
		int WeekDay{ get; set; }

		/// <summary>
		/// Month (1 = January, 12 = December)
		/// </summary>
		int Month{ get; set; }

		#endregion
	}
}
