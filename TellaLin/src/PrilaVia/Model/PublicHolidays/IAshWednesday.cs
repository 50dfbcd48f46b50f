/*
 * A marker interface for Ash Wednesday that adds nothing to IOfficialHoliday.
 */
namespace PrilaVia.Model.PublicHolidays
{
	public interface IAshWednesday : IOfficialHoliday
	{
	}
}
