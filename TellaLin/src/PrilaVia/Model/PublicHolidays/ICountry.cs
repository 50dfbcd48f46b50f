using System.Collections.Generic;
using TellaLin.Dao.Core;

namespace PrilaVia.Model.PublicHolidays
{
	/// <summary>
	/// Defines all arttributes for the country entity.
	/// </summary>
	public interface ICountry : IDistrict, IEntity
	{
		#region Public Properties

		/// <summary>
		/// A country is itself a district, with child districts beneath it.
		/// </summary>
		List<IDistrict> Districts{ get; set; }

		/// <summary>
		/// The culture that should be used for localizing texts on public holidays.
		/// </summary>
		string Culture  { get; set; }

		#endregion
	}
}
