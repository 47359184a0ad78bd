/*
 * Reads code, message and HTTP status straight from a value's ErrorDescriptionAttribute, without
 * the localization that ErrorTypeDescriptionReader applies.
 */
using System.Reflection;
using Bellavex.Restaurant.Entity.Attributies;

namespace Bellavex.Restaurant.Entity.Enums;

public static class ErrorTypeEnumExtensions
{
    public static (int errorCode, string errorDescription, int httpStatusCode) GetErrorDescription<T>(this T source)
    {
        if (source == null)
            return (0, string.Empty, 0);

        var fieldInfo = source.GetType().GetField(source.ToString()!);
        if (fieldInfo == null)
            return (0, string.Empty, 0);

        var attributes = (ErrorDescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(ErrorDescriptionAttribute), false);

        // Without the attribute it returns the member name with zero codes; null input or no
        // matching field gives zeros and empty text.
        return attributes.Length > 0 ? (attributes[0].Code, attributes[0].Message, attributes[0].StatusCode) : (0, source.ToString()!, 0);
    }
}
