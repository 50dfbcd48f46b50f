/*
 * A marker interface for Shrove Tuesday that adds nothing to IOfficialHoliday.
 */
namespace PrilaVia.Model.PublicHolidays
{
	public interface IShroveTuesday : IOfficialHoliday
	{
	}
}
