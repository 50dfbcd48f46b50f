/*
 * A marker interface for Corpus Christi that adds nothing to IOfficialHoliday.
 */
namespace PrilaVia.Model.PublicHolidays
{
	public interface ICorpusChristi : IOfficialHoliday
	{
	}
}
