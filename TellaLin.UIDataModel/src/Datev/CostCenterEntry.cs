/*
 * Immutable record of time booked to a cost center and booking account for one personnel number,
 * with an optional hourly wage.
 */
namespace TellaLin.UIDataModel.Datev
{
   public class CostCenterEntry
   {
      public CostCenterEntry(string costCenter, string bookingAccount, string personnelNumber, double time, double? hourlyWage)
      {
         CostCenter = costCenter ?? string.Empty;
         BookingAccount = bookingAccount;
         PersonnelNumber = personnelNumber;
         Time = time;
         // Zero, negative and null wages all become null.
         HourlyWage = hourlyWage > 0 ? hourlyWage : null;
      }

      public double? HourlyWage { get; }

      public string CostCenter { get; }

      public string PersonnelNumber { get; }

      public string BookingAccount { get; }

      public double Time { get; }
   }
}
