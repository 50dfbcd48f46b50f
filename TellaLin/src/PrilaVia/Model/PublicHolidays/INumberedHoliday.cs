namespace PrilaVia.Model.PublicHolidays
{
	/// <summary>
	/// Defines all arttributes for an official holiday that has a number (position) like fourth wednesday in december.
	/// </summary>
	public interface INumberedHoliday : IOfficialHoliday
	{
		#region Public Properties
			
		/// <summary>
		/// Number gives the position within a sequence, and Revers flips the direction of the
		/// count.
		/// </summary>
		bool Revers { get; set; }

		int Number { get; set; }

	
		#endregion
	}
}
