/*
 * Serializable value pair of Guids that names a country and one district within it.
 */
using System;

namespace PrilaVia.Model.PublicHolidays
{
	[Serializable]
	public struct CountryInfo
	{
		public Guid CountryId;
		public Guid DistrictId;
	}
}
