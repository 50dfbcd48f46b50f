/*
 * A marker interface for Easter Monday that adds nothing to IOfficialHoliday.
 */
namespace PrilaVia.Model.PublicHolidays
{
	public interface IEasterMonday : IOfficialHoliday
	{
	}
}
