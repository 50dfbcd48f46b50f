/*
 * Turns a numeric time value into display form. System60 gives an "h:mm" string, and System100
 * gives a two-decimal number or string. Any other system, or a zero duration, gives "---".
 */
using System;

using PrilaVia.Utils;

using TellaLin.Enums.Settings;

namespace TellaLin.Ralnevo.BusinessLayer.Core
{
    public class TimeConverter
    {
        public static object ConvertTimeSpan(double value, ViewingSystem viewingSystem, string postfix = null, bool alwaysOutputNumber = false, bool showSign = false)
        {
            TimeSpan time = TimeHelper.ToTimeSpan(value);
            if (time.Equals(TimeSpan.Zero) && !alwaysOutputNumber)
                return "---";
            switch (viewingSystem)
            {
                case ViewingSystem.System60:
                    var hours = (int)Math.Abs(time.TotalHours);
                    var minutes = Math.Abs(time.Minutes);
                    // Hours and minutes both use absolute values, so minus 1 h 5 min gives "1:05",
                    // or "-1:05" only when showSign is set.
                    var convert = $"{(showSign && value < 0 ? "-" : "")}{hours}:{minutes:00}";
                    // An empty postfix still appends a space here, while System100 requires a
                    // non-empty one.
                    if (postfix != null)
                        convert += " " + postfix;
                    return convert;
                case ViewingSystem.System100:
                    if (!String.IsNullOrEmpty(postfix))
                        return $"{(showSign ? value : Math.Abs(value)):0.00}" + " " + postfix;
                    // Without a postfix this branch returns a double rather than a string.
                    return Math.Round((double)(showSign ? value : Math.Abs(value)), 2);
                default:
                    return "---";
            }
        }
    }
}
