/*
 * One validation failure, its type and message, appended to exception text.
 */
namespace Bellavex.Restaurant.Entity.Common.Result;

public class ValidationErrorResult
{
    public string? ValidationType { get; set; }
    public string? ValidationMessage { get; set; }
}
