using TellaLin.Dao.Core;

namespace PrilaVia.Model.PublicHolidays
{
	/// <summary>
	/// Defines all arttributes for an official holiday that can have a fix date as Christmas, unity day.
	/// </summary>
	public interface IFixHoliday : IOfficialHoliday, IEntity
	{
		#region Public Properties
			
		/// <summary>
		/// Day and month of a fixed holiday, repeated every year.
		/// </summary>
		int Day{ get; set; }

		int Month{ get; set; }
		#endregion
	}
}
