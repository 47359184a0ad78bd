/*
 * Plain holder for three nullable stamp strings and a nullable ErrorCode, each left null until
 * someone assigns it.
 */
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Helpers.Result
{
    public class CreateSessionResult
    {
        public string? ClientStamp { get; set; }
        public string? TokenSecurityStamp { get; set; }
        public string? RefreshSecurityStamp { get; set; }

        public ErrorTypeEnum? ErrorCode { get; set; }
    }
}
