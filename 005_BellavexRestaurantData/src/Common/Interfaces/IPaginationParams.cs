/*
 * Settings a caller supplies to ask for paged results: a paging switch, a page number and a page
 * size.
 */
namespace Bellavex.Restaurant.Data.Common.Interfaces
{
    public interface IPaginationParams
    {
        public bool Pagination { get; set; }
        public int Page { get; set; }
        public int PerPage { get; set; }
    }
}
