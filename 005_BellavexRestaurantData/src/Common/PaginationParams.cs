/*
 * Settable implementation of IPaginationParams that holds the paging switch, the page number and
 * the page size.
 */
using Bellavex.Restaurant.Data.Common.Interfaces;

namespace Bellavex.Restaurant.Data.Common
{
    public class PaginationParams: IPaginationParams
    {
        public bool Pagination { get ; set; }
        public int Page { get ; set ; }
        public int PerPage { get; set; }
    }
}
