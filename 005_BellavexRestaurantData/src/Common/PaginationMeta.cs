/*
 * Holds the paging figures returned with a result and works out the page count from the total
 * number of items and the page size.
 */
using System;

namespace Bellavex.Restaurant.Data.Common
{
    public class PaginationMeta
    {
        public int Page { get; set; }
        public int PerPage { get; set; }
        public int TotalPage { get; set; }
        public int TotalCount { get; set; }

        public PaginationMeta(int totalCount, int page, int perPage)
        {
            Page = page;
            PerPage = perPage;
            TotalCount = totalCount;

            // The division is done in double so that Ceiling can round up a partial last page: for
            // example, 25 items at 10 per page gives 2.5, so TotalPage is 3.
            var totalPage = (double)TotalCount / perPage;
            TotalPage = (int)Math.Ceiling(totalPage);
        }
    }
}
