namespace PrilaVia.Model.PublicHolidays
{
	/// <summary>
	/// Defines all arttributes for an official holiday that is a weekday after a day of month (01.01) like next sunday after christmas.
	/// </summary>
	public interface IWeekdayAfterDate : IFixHoliday
	{
		#region Public Properties
			
		/// <summary>
		/// Weekday number that follows the fixed day and month.
		/// </summary>
		int WeekDay{ get; set; }

		#endregion
	}
}
