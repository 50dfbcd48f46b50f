/*
 * Holds one time entry for a person, task and project, and writes it as one fixed-width line
 * beginning with Z. One constructor takes start and end times, the other a duration. ToString
 * writes whichever is set and pads the other with blanks.
 */
using System;

namespace TellaLin.UIDataModel.INSoftware
{
   public class INNZTimeEntry
   {
      public INNZTimeEntry(DateTime date, string personnelNumber, DateTime workTimeStart, DateTime workTimeEnd, string taskId, string projectId)
      {
         // Only this constructor drops the time of day. ToString prints date parts only, so the
         // line comes out the same either way.
         Date = date.Date;
         PersonnelNumber = personnelNumber;
         WorkTimeStart = workTimeStart;
         WorkTimeEnd = workTimeEnd;
         TaskId = taskId;
         ProjectId = projectId;
      }

      public INNZTimeEntry(DateTime date, string personnelNumber, double workTime, string taskId, string projectId)
      {
         Date = date;
         PersonnelNumber = personnelNumber;
         WorkTime = workTime;
         TaskId = taskId;
         ProjectId = projectId;
      }

      public DateTime Date { get; }

      public string PersonnelNumber { get; }

      public DateTime? WorkTimeStart { get; }

      public DateTime? WorkTimeEnd { get; }

      public double? WorkTime { get; }

      public string TaskId { get; }

      public string ProjectId { get; }

      public override string ToString()
      {
         // Alignment widths are minimums. A personnel number longer than 13 characters is not cut,
         // and it shifts every later field to the right.
         string rv = $"Z{Date:yyyyMM}{PersonnelNumber,-13}{Date:dd.MM.yyyy}";
         if (WorkTimeStart != null && WorkTimeEnd != null)
            rv += string.Format("{0:HH:mm}{1:HH:mm}", WorkTimeStart, WorkTimeEnd);
         else
            rv += string.Empty.PadLeft(10);
         // A duration such as 7.5 is written as "7.50", with a dot in any culture, padded to 15
         // characters. Blanks keep the width when it is absent.
         if (WorkTime != null)
            rv += FormattableString.Invariant($"{WorkTime,-15:0.00}");
         else
            rv += string.Empty.PadLeft(15);
         rv += $"{TaskId,-20}{ProjectId,-13}";
         return rv.Trim();
      }
   }
}
