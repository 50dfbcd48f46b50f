/*
 * Update check settings: whether checks are active, the last check, the build kind, the days
 * between checks, and a read-only due flag.
 */
using System;

namespace TellaLin.UIDataModel.WebUpdate
{
   public interface IRegWebUpdate
   {
      bool IsWebUpdateCheckActive { get; set; }

      DateTime LastWebUpdateCheck { get; set; }

      WebUpdateCheckEnum WebUpdateCheckEnum { get; set; }

      int TimeSpanInDaysBetweenCheck { get; set; }

      bool NeedToCheckForUpdates { get; }
   }
}
