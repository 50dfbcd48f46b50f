/*
 * Presents one precision setting as several boolean properties, each standing for one rounding
 * choice, so a group of option controls can bind to it. Every getter compares the shared settings
 * object against its own choice, and every setter writes to it only when given true. The 3, 5, 6,
 * 10, 12 and 30 minute choices all use TpPrecision.RoundUser and differ only in
 * RoundPrecisionInMinutes. Because each choice needs a distinct precision or minute count, at most
 * one property reads true at a time, and none does when RoundUser holds a count such as 15.
 */
using TellaLin.Dao.Settings;
using TellaLin.Enums.Settings;

namespace TellaLin.UIDataModel.Databinding
{
   public class TpWatcherPrecisionWrapper
   {
      /// <summary>
      /// Every property reads and writes this one object, so a change made through any of them
      /// shows in all the others.
      /// </summary>
      private readonly ITpWatcherSettings settings;

      public TpWatcherPrecisionWrapper(ITpWatcherSettings settingsParameter)
      {
         settings = settingsParameter;
      }

      public bool IsRoundToMinute
      {
         get { return settings.Precision == TpPrecision.RoundMinute; }
         set
         {
            // False is ignored. Unchecking an option writes nothing, so the setting changes only
            // when another option is set to true.
            if (value)
               settings.Precision = TpPrecision.RoundMinute;
         }
      }

      public bool IsRoundToQuarter
      {
         get { return settings.Precision == TpPrecision.RoundQuarter; }
         set
         {
            if (value)
               settings.Precision = TpPrecision.RoundQuarter;
         }
      }

      public bool IsRoundTo10Minutes
      {
         get
         {
            // Precision is checked first because the minute count can still hold an old value
            // while another mode is active. With RoundQuarter and 10 minutes stored, this returns
            // false.
            if (settings.Precision != TpPrecision.RoundUser)
               return false;
            return settings.RoundPrecisionInMinutes == 10;
         }
         set
         {
            if (value)
            {
               settings.Precision = TpPrecision.RoundUser;
               settings.RoundPrecisionInMinutes = 10;
            }
         }
      }

      public bool IsRoundTo3Minutes
      {
         get
         {
            if (settings.Precision != TpPrecision.RoundUser)
               return false;
            return settings.RoundPrecisionInMinutes == 3;
         }
         set
         {
            if (value)
            {
               settings.Precision = TpPrecision.RoundUser;
               settings.RoundPrecisionInMinutes = 3;
            }
         }
      }

      public bool IsRoundTo6Minutes
      {
         get
         {
            if (settings.Precision != TpPrecision.RoundUser)
               return false;
            return settings.RoundPrecisionInMinutes == 6;
         }
         set
         {
            if (value)
            {
               settings.Precision = TpPrecision.RoundUser;
               settings.RoundPrecisionInMinutes = 6;
            }
         }
      }

      public bool IsRoundTo12Minutes
      {
         get
         {
            if (settings.Precision != TpPrecision.RoundUser)
               return false;
            return settings.RoundPrecisionInMinutes == 12;
         }
         set
         {
            if (value)
            {
               settings.Precision = TpPrecision.RoundUser;
               settings.RoundPrecisionInMinutes = 12;
            }
         }
      }

      public bool IsRoundTo5Minutes
      {
         get
         {
            if (settings.Precision != TpPrecision.RoundUser)
               return false;
            return settings.RoundPrecisionInMinutes == 5;
         }
         set
         {
            if (value)
            {
               settings.Precision = TpPrecision.RoundUser;
               settings.RoundPrecisionInMinutes = 5;
            }
         }
      }

      public bool IsRoundTo30Minutes
      {
         get
         {
            if (settings.Precision != TpPrecision.RoundUser)
               return false;
            return settings.RoundPrecisionInMinutes == 30;
         }
         set
         {
            if (value)
            {
               settings.Precision = TpPrecision.RoundUser;
               settings.RoundPrecisionInMinutes = 30;
            }
         }
      }
   }
}
