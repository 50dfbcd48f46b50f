using System;
using TellaLin.Dao.Core;

namespace PrilaVia.Model.PublicHolidays
{
	/// <summary>
	/// A holiday rule that can compute its date for any year and can check whether it applies in
	/// that year.
	/// </summary>
	public interface IOfficialHoliday :IEntity
	{
		#region Public Methods

        /// <summary>
		/// Is the holiday valid for the given year.
		///  </summary>
		bool IsValidFor(int year);

		/// <summary>
		/// Resolves the rule to a concrete date in the given year.
		/// </summary>
		DateTime GetDate(int year);
		#endregion

		#region Public Properties
		string Name{ get; set;  }

		/// <summary>
		/// Null bounds leave the validity open.
		/// </summary>
		int? ValidSinceYear { get; set; }
		int? ValidUntilYear { get; set; }
		bool IsHalfDay { get; set; }

	    /// <summary>
	    /// Used for validate correct valiidty.
	    /// </summary>
	    string ValidationInformation { get; }

	    /// <summary>
	    /// Gives a separate holiday instance to change.
	    /// </summary>
	    IOfficialHoliday Copy();
		#endregion

	}
}
