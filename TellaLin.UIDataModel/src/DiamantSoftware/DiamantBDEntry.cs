/*
 * Holds one day's work time for a person, cost center and project, and renders it as a
 * semicolon-separated BD line.
 */
using System;
using System.Globalization;
using PrilaVia.Utils;

namespace TellaLin.UIDataModel.DiamantSoftware
{
   public class DiamantBDEntry
   {
      public DiamantBDEntry(DateTime date, string personnelNumber, string costCenter, double workTime, string projectCode)
      {
         Date = date;
         PersonnelNumber = StringHelper.Limit(personnelNumber, 12);
         CostCenter = StringHelper.Limit(costCenter, 12);
         WorkTime = workTime;
         ProjectCode = StringHelper.Limit(projectCode, 16);
      }

      public string ProjectCode { get; }

      public double WorkTime { get; }

      public string CostCenter { get; }

      public string PersonnelNumber { get; }

      public DateTime Date { get; }

      public override string ToString()
      {
         // The empty fields keep each value at a fixed position. N2 with the invariant culture
         // writes 1234.5 as 1,234.50, with two decimals and a comma as group separator.
         return $"BD;0;{Date:ddMMyyyy};;;{PersonnelNumber};{CostCenter};;Stunden;;;;;{WorkTime.ToString("N2", CultureInfo.InvariantCulture)};;;;{ProjectCode}";
      }
   }
}
