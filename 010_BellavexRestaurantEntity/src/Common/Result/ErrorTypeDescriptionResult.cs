/*
 * Carries an error's code, message and HTTP status as ErrorTypeDescriptionReader reads them.
 */
namespace Bellavex.Restaurant.Entity.Common.Result;

public class ErrorTypeDescriptionResult
{
    public int Code { get; set; }
    public string? Message { get; set; }
    public int StatusCode { get; set; }

    public ErrorTypeDescriptionResult()
    {
    }
}
