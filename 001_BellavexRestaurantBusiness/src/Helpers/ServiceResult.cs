/*
 * Wraps service output with an optional error code, extra data, pagination metadata and a list of
 * validation errors. The static helpers build ProcessResult-typed results. ServiceListResult
 * specialises the wrapper for lists.
 */
using Bellavex.Restaurant.Data.Common;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Helpers
{
    public static class ServiceResult
    {
        /// <summary>
        /// Both helpers delegate to ProcessResult and place its result in Data.
        /// </summary>
        public static ServiceResult<ProcessResult> Success()
        {
            return new ServiceResult<ProcessResult>(ProcessResult.Success());
        }

        public static ServiceResult<ProcessResult> Error(ErrorTypeEnum errorCode)
        {
            return new ServiceResult<ProcessResult>(ProcessResult.Error(errorCode));
        }
    }

    public class ServiceResult<T>
    {
        public ErrorTypeEnum? ErrorCode { get; set; }
        public object? ExtraData { get; set; }
        public T? Data { get; set; }

        /// <summary>
        /// Copies Data and Pagination from the result, leaves ErrorCode and ValidationErrors
        /// untouched, and returns this so calls can be chained.
        /// </summary>
        public ServiceResult<T> LoadFromPaginationResult(PaginationResult<T> result)
        {
            Data = result.Data;
            Pagination = result.Pagination;

            return this;
        }
        public PaginationMeta? Pagination { get; set; }
        /// <summary>
        /// Starts as an empty list, so callers can Add to it without a null check.
        /// </summary>
        public List<ValidationErrorResult> ValidationErrors { get; set; } = new List<ValidationErrorResult>();

        public ServiceResult()
        {

        }
        public ServiceResult(T dto)
        {
            Data = dto;
        }
    }

    /// <summary>
    /// TotalCount is separate from Data and is never set by either constructor. Passing null leaves
    /// Data null.
    /// </summary>
    public class ServiceListResult<T> : ServiceResult<List<T>>
    {
        public int TotalCount { get; set; }

        public ServiceListResult()
        {
        }

        public ServiceListResult(List<T>? data) : base(data)
        {
        }
    }
}
