using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Bellavex.Restaurant.Utils
{
    public static class UtilityExtensions
    {
        /// <summary>
        /// Converts Any Exception to System.String
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static string ToErrorMessage(this Exception ex)
        {
            // Prefers the deepest message up to two levels down, so a wrapper exception reports
            // the root cause rather than its own generic text.
            string resultMessage = ex.InnerException?.InnerException?.Message ?? ex.InnerException?.Message ?? ex.Message;

            // For an AggregateException the nested-message result above is replaced: flattening
            // merges nested aggregates, so the first inner exception's message is used.
            if (ex is AggregateException)
            {
                var exceptionList = (ex as AggregateException).Flatten();
                resultMessage = exceptionList.InnerException?.Message ?? exceptionList.Message;
            }

            return resultMessage;
        }

        /// <summary>
        /// Adds a prefix to the given string using the given start and end strings to wrap the value and then putting a whitespace between
        /// prefix and message.
        /// If the given value is null or a whitespace-string, only the whitespace inbetween is added to the message string.
        /// </summary>
        /// <param name="message">Given string to prefix</param>
        /// <param name="value">prefiX dyanamic value</param>
        /// <param name="start">Wrapping Start Value</param>
        /// <param name="end">Wrapping End Value</param>
        /// <returns></returns>
        public static string Prefix(this string message, string value, string start = "[", string end = "]")
        {
            var prefix = string.IsNullOrWhiteSpace(value) ? "" : start + value + end;
            // The space is always added, so an empty value yields " message" with a leading space.
            return prefix + " " + message;
        }

        /// <summary>
        /// Adds a postfix to the given string using the given start and end strings to wrap the value and then putting a whitespace between
        /// message and postfix.
        /// If the given value is null or a whitespace-string, only the whitespace inbetween is added to the message string.
        /// </summary>
        /// <param name="message">Given string to postfix</param>
        /// <param name="value">postfix dynamic value</param>
        /// <param name="start">Wrapping Start Value</param>
        /// <param name="end">Wrapping End Value</param>
        /// <returns></returns>
        public static string Postfix(this string message, string value, string start = "- ", string end = "")
        {
            var postfix = string.IsNullOrWhiteSpace(value) ? "" : start + value + end;

            // The space is always added, so an empty value yields "message " with a trailing
            // space.
            return message + " " + postfix;
        }

        /// <summary>
        /// Similar to AddRange but handles null values instead of throwing ArgumentNullException.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items"></param>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static IEnumerable<T> SafeAddRange<T>(this List<T> items, IEnumerable<T> collection)
        {
            // A null target list gives null back rather than throwing, so callers must still check
            // the result.
            if (items == null)
            {
                return null;
            }

            if (collection == null)
            {
                // A null source leaves the list unchanged and returns the same instance.
                return items;
            }
            items.AddRange(collection);

            // Returns the same list instance that was passed in, now extended in place.
            return items;
        }

        /// <summary>
        /// Given an Enum it returns the provided <see cref="DescriptionAttribute"/>.
        /// </summary>
        /// <typeparam name="T">Generic Enum</typeparam>
        /// <param name="source">Source of Description or Name of the Enum starting value</param>
        /// <returns></returns>
        public static string GetDescription<T>(this T source)
        {
            if (source == null)
                return string.Empty;

            // For an enum value, ToString gives the member name, which matches the field name. A
            // flags combination such as "A, B" or an undefined number matches no field, so the
            // lookup gives null.
            var fieldInfo = source.GetType().GetField(source.ToString());
            if (fieldInfo == null)
                return string.Empty;
            // Only attributes declared on the field itself are read; inherited ones are not
            // searched.
            var attributes = (DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes.Length > 0)
            {
                return attributes[0].Description;
            }
            // Without a DescriptionAttribute the member name is returned, so the result is never
            // null for a non-null source.
            return source.ToString();
        }


        /// <summary>
        /// Returns True if collection is not null and has at least 1 row. Otherwise False
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static bool HasItems<T>([NotNull] this ICollection<T> list)
        {
            if (list == null)
            {
                return false;
            }
            return list.Count > 0;
        }

        /// <summary>
        /// Returns True if IDictionary is not null and has at least 1 key/value pair. Otherwise False
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static bool HasItems<TK, TV>([NotNull] this IDictionary<TK, TV> list)
        {
            if (list == null)
            {
                return false;
            }
            return list.Count > 0;
        }

        /// <summary>
        /// Determines whether two strings are the same using case insensitive.
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool Equal_Ordinal_CI(this string first, string second)
        {
            // Both sides are trimmed, so " Abc " equals "abc". A null first value always gives
            // false, even when second is also null.
            return first != null && first.Trim().StringEqual(second?.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Determines whether two strings are the same using case insensitive.
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool Equal_Ordinal_CI(this string first, object second)
        {
            return first != null && first.Equal_Ordinal_CI(second?.ToString());
        }

        /// <summary>
        /// Determines whether two strings are the same using case insensitive.
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool Equal_Invariant_CI(this string first, string second, StringComparison ordinalIgnoreCase)
        {
            // The comparison argument is not used; the comparison is always invariant-culture
            // ignoring case, and both sides are trimmed inside StringEqual.
            return first != null && first.StringEqual(second, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Determines whether two strings are the same using case insensitive.
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool Equal_Invariant_CI(this string first, object second)
        {
            // This overload compares ordinally ignoring case, not by invariant culture.
            return first != null && first.Equal_Ordinal_CI(second?.ToString());
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.String" /> is equal to the current <see cref="System.String" /> using
        /// the specified <see cref="StringComparison"/>.
        /// </summary>
        /// <param name="first">Current String</param>
        /// <param name="second">String to compare to the current String</param>
        /// <param name="comparison"> One of the enumeration values that specifies the rules to use in the comparison. </param>
        /// <returns>
        ///   <c>true</c> if the specified source is equal; otherwise, <c>false</c>.
        /// </returns>
        public static bool StringEqual(this string first, string second, StringComparison comparison)
        {
            // Trimming happens before comparing, and two nulls are equal here, unlike the Equal_*
            // helpers, which return false for a null first value.
            return string.Equals(first?.Trim(), second?.Trim(), comparison);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.String" /> is equal to the current <see cref="System.String" /> using
        /// the specified <see cref="StringComparison"/> rules.
        /// </summary>
        /// <param name="first">First String</param>
        /// <param name="second">Second String</param>
        /// <param name="comparison"> One of the enumeration values that specifies the rules to use in the comparison. </param>
        /// <returns></returns>
        public static bool StringEqual(this string first, object second, StringComparison comparison)
        {
            // A null first value gives false, even when second is null.
            return first != null && first.StringEqual(second?.ToString(), comparison);
        }

    }
}
