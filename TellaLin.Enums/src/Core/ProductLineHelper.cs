/*
 * Maps between string application keys and the ProductLine enum in both directions. ToProductLine
 * tests a key against a fixed run of case-insensitive comparisons and returns the line of the
 * first match. The two extension methods go the other way: one gives a single key per line, the
 * other an array of keys. No state is kept, so the methods may be called in any order.
 */
using System;

namespace TellaLin.Enums.Core
{
    public static class ProductLineHelper
    {
        /// <summary>
        /// Compares with the invariant culture and ignores case, so "tp", "TP" and "Tp" all give
        /// TellaLinPro. Null, empty and unknown keys give Undefined; this method never throws.
        /// </summary>
        public static ProductLine ToProductLine(string applicationKey)
        {
            // Equals is called on applicationKey itself, so without this guard a null key would
            // throw NullReferenceException and break the promise that this method never throws.
            if (string.IsNullOrEmpty(applicationKey))
            {
                return ProductLine.Undefined;
            }
            // The checks run top to bottom and the first match returns, so every key from here
            // down to "DIG" lands on TellaLinPro.
            if (applicationKey.Equals("Tp", StringComparison.InvariantCultureIgnoreCase))
            {
                return ProductLine.TellaLinPro;
            }
            if (applicationKey.Equals("WAT", StringComparison.InvariantCultureIgnoreCase))
            {
                return ProductLine.TellaLinPro;
            }
            if (applicationKey.Equals("STU", StringComparison.InvariantCultureIgnoreCase))
            {
                return ProductLine.TellaLinPro;
            }
            if (applicationKey.Equals("PZE", StringComparison.InvariantCultureIgnoreCase))
            {
                return ProductLine.TellaLinPro;
            }
            if (applicationKey.Equals("PZL", StringComparison.InvariantCultureIgnoreCase))
            {
                return ProductLine.TellaLinPro;
            }
            if (applicationKey.Equals("ONL", StringComparison.InvariantCultureIgnoreCase))
            {
                return ProductLine.TellaLinPro;
            }
            if (applicationKey.Equals("PZL", StringComparison.InvariantCultureIgnoreCase))
            {
                return ProductLine.TellaLinPro;
            }
            if (applicationKey.Equals("OLL", StringComparison.InvariantCultureIgnoreCase))
            {
                return ProductLine.TellaLinPro;
            }
            if (applicationKey.Equals("WAL", StringComparison.InvariantCultureIgnoreCase))
            {
                return ProductLine.TellaLinPro;
            }
            if (applicationKey.Equals("STL", StringComparison.InvariantCultureIgnoreCase))
            {
                return ProductLine.TellaLinPro;
            }
            if (applicationKey.Equals("DIG", StringComparison.InvariantCultureIgnoreCase))
            {
                return ProductLine.TellaLinPro;
            }
            if (applicationKey.Equals("One", StringComparison.InvariantCultureIgnoreCase))
            {
                return ProductLine.TellaLinOne;
            }
            if (applicationKey.Equals("Ten", StringComparison.InvariantCultureIgnoreCase))
            {
                return ProductLine.TellaLinTen;
            }

            // Equals compares the whole string without trimming, so " Tp" or "Tp " fall through to
            // here and give Undefined.
            return ProductLine.Undefined;
        }

        public static string ToApplicationKey(this ProductLine productLine)
        {
            // Undefined gives string.Empty, which ToProductLine turns back into Undefined through
            // its IsNullOrEmpty check.
            switch (productLine)
            {
                case ProductLine.Undefined:
                    return string.Empty;
                case ProductLine.TellaLinPro:
                    return "Tp";
                case ProductLine.TellaLinOne:
                    return "One";
                case ProductLine.TellaLinTen:
                    return "Ten";
                // A value outside the four named members, such as (ProductLine)99 cast from an
                // int, throws here, unlike ToProductLine, which never throws.
                default:
                    throw new ArgumentOutOfRangeException(nameof(productLine));
            }
        }

        public static string[] ToApplicationKeys(this ProductLine productLine)
        {
            switch (productLine)
            {
                case ProductLine.Undefined:
                    // An empty array rather than null, so callers can loop over the result without
                    // a null check.
                    return new string[0];
                case ProductLine.TellaLinPro:
                    // A new array is built on each call, so a caller may change it without
                    // changing what later calls return.
                    return new [] { "Tp", "STU", "PZE", "PZL", "WAT", "ONL", "BI", "PZL", "OLL", "WAL", "STL", "DIG" };
                case ProductLine.TellaLinOne:
                    return new [] { "One" };
                case ProductLine.TellaLinTen:
                    return new [] { "Ten" };
                default:
                    throw new ArgumentOutOfRangeException(nameof(productLine));
            }
        }
    }
}
