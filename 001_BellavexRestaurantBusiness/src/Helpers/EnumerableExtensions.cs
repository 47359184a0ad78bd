namespace Bellavex.Restaurant.Business.Helpers
{
    /// <summary>
    /// Null-safe checks of filter lists and texts.
    /// </summary>
    public static class EnumerableExtensions
    {
        public static bool IsAny<T>(this IEnumerable<T>? source) => source != null && source.Any();

        public static bool IsNotAny<T>(this IEnumerable<T>? source) => !source.IsAny();

        public static bool IsNotEmpty(this string? text) => !string.IsNullOrWhiteSpace(text);

        /// <summary>
        /// The items as one text, e.g. [3, 7] with "," gives "3,7".
        /// </summary>
        public static string Join<T>(this IEnumerable<T> source, string separator) => string.Join(separator, source);
    }
}
