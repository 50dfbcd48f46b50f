/*
 * Static helpers for the data layer: index lookup and list merging over sequences, emptiness tests
 * that accept null, string truncation for display, and small IEntity chores such as collecting Ids
 * or stamping a fresh Id. The methods are independent of one another, except that LimitOneLine
 * finishes through Limit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace TellaLin.Dao.Core
{
    public static class TypeHelper
    {
        /// <summary>
        /// Returns the zero-based position of the first item the predicate accepts and stops there,
        /// or returns -1 when no item matches or the sequence is empty.
        /// </summary>
        public static int FindIndex<T>(this IEnumerable<T> sourceList, Func<T, bool> comparer)
        {
            int i = 0;
            IEnumerator<T> en = sourceList.GetEnumerator();
            while (en.MoveNext())
            {
                if (comparer(en.Current))
                {
                    return i;
                }
                ++i;
            }
            return -1;
        }

        [DebuggerStepThrough]
        public static bool IsEmpty(Array array)
        {
            return ((array == null) || (array.Length == 0));
        }

        [DebuggerStepThrough]
        public static bool IsEmpty(ICollection collection)
        {
            return ((collection == null) || (collection.Count == 0));
        }

        /// <summary>
        /// Starts an enumeration and asks for only one element, so any non-null sequence with at
        /// least one item counts as non-empty without walking the rest.
        /// </summary>
        [DebuggerStepThrough]
        public static bool IsEmpty(IEnumerable enumerable)
        {
            return ((enumerable == null) || !enumerable.GetEnumerator().MoveNext());
        }

        [DebuggerStepThrough]
        public static bool IsEmpty(Guid guid)
        {
            return guid == Guid.Empty;
        }

        /// <summary>
        /// DateTime.MinValue, which is also the default of an unset DateTime, counts as empty.
        /// </summary>
        public static bool IsEmpty(DateTime date)
        {
            return DateTime.MinValue.Equals(date);
        }

        public static bool IsEmpty(string text)
        {
            return String.IsNullOrEmpty(text);
        }

        /// <summary>
        /// Longer text is cut to size - 4 characters and given the four-character suffix " ...", so
        /// the result is exactly size long: 20 characters with size 10 become 6 characters plus "
        /// ...". When cutting happens, size must be at least 4, or Substring throws.
        /// </summary>
        public static string Limit(string text, int size)
        {
            if (text.Length <= size)
            {
                return text;
            }
            return text.Substring(0, size - 4) + " ...";
        }

        /// <summary>
        /// Keeps only the part before the first line break, trims it and adds " ...", then applies
        /// Limit; "abc\ndef" with size 20 gives "abc ...". A break at position 0 leaves the text
        /// whole.
        /// </summary>
        public static string LimitOneLine(string text, int size)
        {
            int i = text.IndexOfAny(new char[] {'\n', '\r'});
            if (i > 0)
            {
                text = text.Substring(0, i).Trim(new char[] {'\n', '\r', ' '}) + " ...";
            }
            return Limit(text, size);
        }

        public static List<Guid> ExtractIds<T>(List<T> list) where T : IEntity
        {
            var retVal = new List<Guid>(list.Count);
            foreach (T vo in list)
            {
                retVal.Add(vo.Id);
            }
            return retVal;
        }

        public static T SetAsNew<T>(T vo) where T : IEntity
        {
            vo.Id = Guid.NewGuid();
            vo.IsNew = true;
            return vo;
        }

        public static string Nvl(string value)
        {
            return value == null ? string.Empty : value;
        }

        /// <summary>
        /// Keeps every target item and lazily appends each source item whose matchBy key equals no
        /// target key; target keys {1,2} with source keys {2,3} give 1, 2, 3. Duplicates within
        /// source are kept.
        /// </summary>
        public static IEnumerable<T> MergeListWith<T, TComp>(this IEnumerable<T> target, IEnumerable<T> source, Func<T, TComp> matchBy)
        {
            var result = target as IList<T> ?? target.ToList();
            return result.Concat(source.Where(sValue=>!result.Any(tValue => matchBy(tValue).Equals(matchBy(sValue)))));
        }
    }
}
