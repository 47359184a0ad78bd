/*
 * Builds the JSON envelopes that controllers return. ApiStatusResponse carries a success flag and
 * error details, and ApiResponse adds data, extra data, pagination meta and validation errors.
 * Both factories map a service-layer result onto these: a ServiceResult counts as successful when
 * it has no error code, and a ProcessResult passes its status straight through. The error code and
 * message come from the error enum's description, so they stay empty when no error is given.
 */
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Data.Common;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Enums;
namespace Bellavex.Restaurant.API;

/// <summary>
/// Base Json response request model for caching api react requests
/// </summary>
public class ApiStatusResponse
{
    public bool Status { get; set; }
    public ErrorTypeEnum? ErrorType { get; set; }
    public string? ErrorTypeName { get; set; }
    public string? ErrorMessage { get; set; }
    public int ErrorCode { get; set; }

    public ApiStatusResponse()
    {
    }

    public ApiStatusResponse(bool status, ErrorTypeEnum? errorType)
        : this()
    {
        Status = status;
        ErrorType = errorType;

        // Name, numeric code and message are set only when an error value exists. When it is null,
        // ErrorCode stays 0 and the strings stay null. The third item of the description tuple is
        // discarded.
        if (errorType.HasValue)
        {
            ErrorTypeName = errorType.Value.ToString();
            (ErrorCode, ErrorMessage, _) = errorType.Value.GetErrorDescription();
        }
    }
}

/// <summary>
/// Json response request model for caching api react requests
/// complird with Jsonapi standards format (https://jsonapi.org/format/)
/// </summary>
public class ApiResponse : ApiStatusResponse
{
    public PaginationMeta? Meta { get; set; }
    public object? ValidationErrors { get; set; }
    public object? Data { get; set; }
    public object? ExtraData { get; set; }

    public ApiResponse(bool status, ErrorTypeEnum? errorType) : base(status, errorType)
    {
    }

    public static ApiResponse Create<T>(ServiceResult<T> serviceResult)
    {
        // Status is the inverse of having an error code, so a result whose ErrorCode is null
        // yields Status true and no error fields.
        var response = new ApiResponse(!serviceResult.ErrorCode.HasValue, serviceResult.ErrorCode)
        {
            Data = serviceResult.Data,
            ExtraData = serviceResult.ExtraData,
            Meta = serviceResult.Pagination,
            ValidationErrors = serviceResult.ValidationErrors
        };

        return response;
    }

    /// <summary>
    /// Returns only the status envelope, with no data or meta fields, for operations that produce
    /// no payload.
    /// </summary>
    public static ApiStatusResponse Create(ProcessResult processResult)
    {
        var response = new ApiStatusResponse(processResult.Status, processResult.ErrorCode);

        return response;
    }
}
