/*
 * A marker interface for Pentecost that adds nothing to IOfficialHoliday.
 */
namespace PrilaVia.Model.PublicHolidays
{
	public interface IPentecost : IOfficialHoliday
	{
	}
}
