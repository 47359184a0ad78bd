/*
 * Controller helpers that wrap service results in the API envelope and return them as
 * OkObjectResult. The overloads let a caller replace the HTTP status code, given either as an int
 * or as an HttpStatusCode, while the body stays the same envelope. Without an override, the
 * response status is 200.
 */
using System.Net;
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Entity.Common.Result;

namespace Bellavex.Restaurant.API;

public static class ResponseExtensions
{
    /// <summary>
    /// Kept private so that the public Success overloads are the only way controllers turn a
    /// ServiceResult into a response.
    /// </summary>
    private static ApiResponse ToSuccess<TData>(this ServiceResult<TData> result)
    {
        var response = ApiResponse.Create(result);
        return response;
    }

    public static OkObjectResult Success<TData>(this ServiceResult<TData> result)
    {
        return new OkObjectResult(result.ToSuccess());
    }

    public static OkObjectResult Success<TData>(this ServiceResult<TData> result, int statusCode)
    {
        return new OkObjectResult(result.ToSuccess())
        {
            StatusCode = statusCode
        };
    }

    /// <summary>
    /// The enum is cast to its numeric value, so HttpStatusCode.Created becomes 201.
    /// </summary>
    public static OkObjectResult Success<TData>(this ServiceResult<TData> result, HttpStatusCode statusCode)
    {
        return new OkObjectResult(result.ToSuccess())
        {
            StatusCode = (int) statusCode
        };
    }

    /// <summary>
    /// A ProcessResult produces only the status envelope, with no data field.
    /// </summary>
    public static OkObjectResult Success(this ProcessResult result)
    {
        var response = ApiResponse.Create(result);
        return new OkObjectResult(response);
    }
}
