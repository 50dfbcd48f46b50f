/*
 * Immutable pair of a date kept as a string and the overtime taken for it.
 */
namespace TellaLin.UIDataModel.Entities
{
   public class MonthTakenOvertime
   {
      public MonthTakenOvertime(string date, double takenOvertime)
      {
         Date = date;
         TakenOvertime = takenOvertime;
      }

      public string Date { get; }
      public double TakenOvertime { get; }
   }
}
