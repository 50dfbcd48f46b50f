/*
 * Public holiday kinds, covering fixed dates, Easter-related feasts and weekday rules, valued in
 * steps of ten from PlaceHolder at zero.
 */
namespace TellaLin.Enums.PublicHolidays
{
    public enum PublicHolidayType
    {
        PlaceHolder = 0,
        FixHoliday = 10,
        Ascension = 20,
        AshWednesday = 30,
        CorpusChristi = 40,
        EasterDay = 50,
        EasterMonday = 60,
        GoodFriday = 70,
        NumberedWeekday = 80,
        Pentecost = 90,
        ShroveTuesday = 100,
        WeekdayAfterDate = 110,
        WeekdayAfterHoliday = 120
    }
}
