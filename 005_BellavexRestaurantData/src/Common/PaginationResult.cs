/*
 * Pairs one result value of type T with the paging metadata for that result.
 */
namespace Bellavex.Restaurant.Data.Common
{
    public class PaginationResult<T>
    {
        public PaginationMeta Pagination { get; set; }
        public T Data { get; set; }
    }
}
