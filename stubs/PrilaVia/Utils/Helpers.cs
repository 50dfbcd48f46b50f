// Stands in for the maker's framework PrilaVia.Utils: the time, guid, object, string and hash helpers that the
// suite calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace PrilaVia.Utils
{
    /// <summary>How booked times are rounded to the project's precision.</summary>
    public enum Rounding
    {
        None,
        Down,
        Up,
        Commercial
    }

    public static class TimeHelper
    {
        public static DateTime Now() => DateTime.Now;

        public static DateTime Today => DateTime.Today;

        public static TimeSpan RoundDown(TimeSpan time, int minutes)
        {
            if (minutes <= 0)
                return time;
            var step = TimeSpan.FromMinutes(minutes).Ticks;
            return new TimeSpan(time.Ticks - time.Ticks % step);
        }

        public static TimeSpan RoundUp(TimeSpan time, int minutes)
        {
            var down = RoundDown(time, minutes);
            return down == time ? time : down + TimeSpan.FromMinutes(minutes);
        }

        public static TimeSpan ToTimeSpan(double hours) => TimeSpan.FromMinutes(Math.Round(hours * 60));

        public static double TotalHoursRounded(this TimeSpan time) => Math.Round(time.TotalHours, 2);

        public static DateTime MergeDateTime(DateTime date, DateTime time) => date.Date + time.TimeOfDay;

        public static DateTime PreviousWeekday(DayOfWeek day, DateTime date)
            => date.AddDays(-(((int)date.DayOfWeek - (int)day + 7) % 7));

        public static DateTime NextWeekday(DayOfWeek day, DateTime date)
            => date.AddDays(((int)day - (int)date.DayOfWeek + 7) % 7);

        public static DateTime FirstDateInMonth(this DateTime date) => new DateTime(date.Year, date.Month, 1);

        public static DateTime LastDateInMonth(this DateTime date) => date.FirstDateInMonth().AddMonths(1).AddDays(-1);

        /// <summary>Hours as the time of day on the first day (for formatting).</summary>
        public static DateTime ToDateTime(this double hours) => DateTime.MinValue + ToTimeSpan(hours);

        public static bool IsEmpty(this DateTime date) => date == DateTime.MinValue;
    }

    public static class GuidHelper
    {
        public static string ConvertGuidToRawString(Guid guid) => guid.ToString("N").ToUpperInvariant();

        public static Guid ConvertStringToGuid(string text) => Guid.TryParse(text, out var guid) ? guid : Guid.Empty;

        public static bool IsEmpty(this Guid guid) => guid == Guid.Empty;
    }

    public static class ObjectHelper
    {
        public static bool IsNull(this object value) => value == null;

        /// <summary>A new TT with the readable members of source copied onto its writable ones.</summary>
        public static TT Clone<TT, TS>(this TS source) where TT : TS, new()
        {
            if (source == null)
                return default(TT);
            var target = new TT();
            CopyMembers(source, target, true, true);
            return target;
        }

        public static List<TT> CloneCollection<TT, TS>(this IEnumerable<TS> source) where TT : TS, new()
            => source?.Select(s => s.Clone<TT, TS>()).ToList();

        /// <summary>As Clone, for a target type that the compiler can't prove to be a TI.</summary>
        public static TStub ForceClone<TStub, TI>(this TI source) where TStub : new()
        {
            if (source == null)
                return default(TStub);
            var target = new TStub();
            CopyMembers(source, target, true, true);
            return target;
        }

        public static void CopyMembers<T>(this T source, T target) => CopyMembers(source, target, true, true);

        /// <summary>Copies each readable property of source to the writable property of the same name and type of target.</summary>
        public static void CopyMembers(this object source, object target, bool includeInterfaces, bool ignoreErrors)
        {
            if (source == null || target == null)
                return;
            foreach (var from in Properties(source.GetType(), includeInterfaces).Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
            {
                var to = Properties(target.GetType(), includeInterfaces)
                    .FirstOrDefault(p => p.Name == from.Name && p.CanWrite && p.GetIndexParameters().Length == 0 && p.PropertyType.IsAssignableFrom(from.PropertyType));
                if (to == null)
                    continue;
                try
                {
                    to.SetValue(target, from.GetValue(source));
                }
                catch (Exception) when (ignoreErrors)
                {
                }
            }
        }

        private static IEnumerable<PropertyInfo> Properties(Type type, bool includeInterfaces)
        {
            var own = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            return includeInterfaces ? own.Concat(type.GetInterfaces().SelectMany(i => i.GetProperties())) : own;
        }
    }

    public static class StringHelper
    {
        private static readonly Regex Block = new Regex(@"\{(\{[a-z]{2}:.*?\})+\}", RegexOptions.Singleline);
        private static readonly Regex Part = new Regex(@"\{([a-z]{2}):(.*?)\}(?=\{[a-z]{2}:|$)", RegexOptions.Singleline);

        /// <summary>Each {{de:…}{en:…}} block becomes the text of the culture's language, else the first one.</summary>
        public static string Translate(this string text, CultureInfo culture)
        {
            if (text == null)
                return null;
            var language = (culture ?? CultureInfo.CurrentUICulture).TwoLetterISOLanguageName;
            return Block.Replace(text, m =>
            {
                var parts = Part.Matches(m.Value.Substring(1, m.Value.Length - 2)).Cast<Match>().ToList();
                var hit = parts.FirstOrDefault(p => p.Groups[1].Value == language) ?? parts.FirstOrDefault();
                return hit?.Groups[2].Value ?? m.Value;
            });
        }

        public static string Translate(this string text) => Translate(text, Thread.CurrentThread.CurrentUICulture);

        /// <summary>Cuts the text to size characters; null stays null.</summary>
        public static string Limit(string text, int size) => text == null || text.Length <= size ? text : text.Substring(0, size);

        public static bool IsNullOrEmpty(this string text) => string.IsNullOrEmpty(text);

        public static bool AreNotNullAndNotEmpty(this IEnumerable values) => values != null && values.GetEnumerator().MoveNext();

        /// <summary>Breaks the text into lines of at most width characters, at spaces where it can.</summary>
        public static string WordWrap(this string text, int width) => string.Join("\n", WrapLines(text, width));

        private static IEnumerable<string> WrapLines(string text, int width)
        {
            foreach (var paragraph in (text ?? string.Empty).Replace("\r", "").Split('\n'))
            {
                var line = new StringBuilder();
                foreach (var word in paragraph.Split(' '))
                {
                    var rest = word;
                    while (rest.Length > width)
                    {
                        if (line.Length > 0)
                        {
                            yield return line.ToString();
                            line.Clear();
                        }
                        yield return rest.Substring(0, width);
                        rest = rest.Substring(width);
                    }
                    if (line.Length > 0 && line.Length + 1 + rest.Length > width)
                    {
                        yield return line.ToString();
                        line.Clear();
                    }
                    if (line.Length > 0)
                        line.Append(' ');
                    line.Append(rest);
                }
                yield return line.ToString();
            }
        }
    }

    public static class Md5Crypt
    {
        /// <summary>The MD5 of the text's UTF-8 bytes as lower-case hex; null for null.</summary>
        public static string ComputeHash(string text)
        {
            if (text == null)
                return null;
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }
    }
}
