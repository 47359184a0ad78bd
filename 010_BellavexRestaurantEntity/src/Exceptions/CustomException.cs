/*
 * An exception carrying an HTTP status code and a name, with the error code stored in HResult; the
 * status defaults to 500.
 */
namespace Bellavex.Restaurant.Entity.Exceptions;

public class CustomException : Exception
{
    public int StatusCode { get; set; }

    public string? Name { get; set; }

    public CustomException(string message, int hresult, int statusCode = 500, string? name = "CustomException") : base(message)
    {
        this.HResult = hresult;
        this.Name = name;
        this.StatusCode = statusCode;
    }
}
