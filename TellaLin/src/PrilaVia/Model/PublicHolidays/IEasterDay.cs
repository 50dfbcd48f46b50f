/*
 * A marker interface for Easter Day that adds nothing to IOfficialHoliday.
 */
namespace PrilaVia.Model.PublicHolidays
{
	public interface IEasterDay : IOfficialHoliday
	{
	}
}
