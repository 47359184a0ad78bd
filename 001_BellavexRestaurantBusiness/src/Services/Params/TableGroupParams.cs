/*
 * Implements IPaginationParams with Page 1 and PerPage 10 as defaults. Pagination starts false,
 * alongside a search string, Deleted and a nullable Active filter.
 */
using Bellavex.Restaurant.Data.Common.Interfaces;

namespace Bellavex.Restaurant.Business.Services.Params
{
    public class TableGroupParams : IPaginationParams
    {
        public bool KeyValue { get; set; }
        public string Search { get; set; }
        public bool Deleted { get; set; }
        public bool? Active { get; set; }
        public int Page { get; set; } = 1;
        public int PerPage { get; set; } = 10;
        public bool Pagination { get; set; }
    }
}
