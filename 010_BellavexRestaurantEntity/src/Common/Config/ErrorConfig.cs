/*
 * Holds the process-wide language code that ErrorTypeDescriptionReader uses to choose error
 * message text.
 */
namespace Bellavex.Restaurant.Entity.Common.Config;

public static class ErrorConfig
{
    public static string? ErrorMessageLanguageCode { get; set; }

    public static void ErrorMessageLanguageCodeInit(string languageCode)
    {
        ErrorMessageLanguageCode = languageCode;
    }
}
