/*
 * Turns an ErrorTypeEnum value into a code, HTTP status and message by reading the
 * ErrorDescriptionAttribute on its enum field. The message comes from the attribute when the
 * configured language is "tr". For any other language it comes from the embedded ErrorType
 * resources, looked up by the enum member name.
 */
using System.Globalization;
using System.Reflection;
using System.Resources;
using Bellavex.Restaurant.Entity.Attributies;
using Bellavex.Restaurant.Entity.Common.Config;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Entity.Core;

public class ErrorTypeDescriptionReader
{
    private static readonly ResourceManager _resManager;
    static ErrorTypeDescriptionReader()
    {
        _resManager = new ResourceManager("Bellavex.Restaurant.Entity.Localizations.ErrorType.ErrorType",
                                          Assembly.GetExecutingAssembly());

    }

    private static string? LocalizationErrorTypeMessage(ErrorTypeEnum error)
    {
        var errorName = Enum.GetName(typeof(ErrorTypeEnum), error);

        if (string.IsNullOrWhiteSpace(errorName))
        {
            return null;
        }

        // ErrorConfig.ErrorMessageLanguageCodeInit must have run first, because a null code makes
        // the CultureInfo constructor throw.
        CultureInfo cultureInfo = new CultureInfo(ErrorConfig.ErrorMessageLanguageCode!);
        return _resManager.GetString(errorName!, cultureInfo);
    }

    public static ErrorTypeDescriptionResult? Read(ErrorTypeEnum error)
    {
        ErrorTypeDescriptionResult errorDescription = new ErrorTypeDescriptionResult();

        // ToString of a value with no named member gives digits, so GetField returns null and Read
        // returns null.
        var fieldInfo = error.GetType().GetField(error.ToString());

        if (fieldInfo == null)
        {
            return null;
        }

        var attributes = fieldInfo.GetCustomAttributes(typeof(ErrorDescriptionAttribute), false);
        if (!attributes.Any())
        {
            // Without the attribute, the result keeps Code 0, StatusCode 0 and a null Message.
            return errorDescription;
        }

        var result = (ErrorDescriptionAttribute)attributes.ElementAt(0);

        errorDescription.Code = result.Code;
        errorDescription.StatusCode = result.StatusCode;
        errorDescription.Message = ErrorConfig.ErrorMessageLanguageCode != "tr" ? LocalizationErrorTypeMessage(error) : result.Message;

        return errorDescription;
    }
}
