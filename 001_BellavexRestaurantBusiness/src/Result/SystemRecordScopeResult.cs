/*
 * Pairs a record scope name with its id, and the id defaults to 3.
 */
namespace Bellavex.Restaurant.Business.Result
{
    public class SystemRecordScopeResult
    {
        public string? RecordScope { get; set; }
        public int RecordScopeId { get; set; } = 3;
    }
}
