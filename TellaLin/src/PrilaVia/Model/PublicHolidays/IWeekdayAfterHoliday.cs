namespace PrilaVia.Model.PublicHolidays
{
	/// <summary>
	/// Defines all arttributes for an official holiday that is a weekday after the another as the third monday after easter holiday.
	/// </summary>
	public interface IWeekdayAfterHoliday : INumberedHoliday
	{
		#region Public Properties
			
		int WeekDay{ get; set; }


		/// <summary>
		/// Holiday that the weekday count starts from.
		/// </summary>
		IOfficialHoliday Reference{ get; set; }
		#endregion
	}
}
