/*
 * A marker interface for Good Friday that adds nothing to IOfficialHoliday.
 */
namespace PrilaVia.Model.PublicHolidays
{
	public interface IGoodFriday : IOfficialHoliday
	{
	}
}
