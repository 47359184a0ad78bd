/*
 * Carries validation output: an optional error code, pagination metadata and a list of field
 * errors.
 */
using Bellavex.Restaurant.Data.Common;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Result
{
    public class ValidatorResult
    {
        public ErrorTypeEnum? ErrorCode { get; set; }
        /// <summary>
        /// Initialised empty so errors can be appended directly.
        /// </summary>
        public List<ValidationErrorResult> ValidationErrors { get; set; } = new List<ValidationErrorResult>();
        public PaginationMeta? Pagination { get; set; }
    }
}
