/*
 * A marker interface for Ascension that adds no members to IOfficialHoliday.
 */
namespace PrilaVia.Model.PublicHolidays
{
	public interface IAscension : IOfficialHoliday
	{
	}
}
