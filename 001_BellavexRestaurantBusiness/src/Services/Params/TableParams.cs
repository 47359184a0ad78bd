/*
 * Table listing options implementing IPaginationParams: translation settings, a TableGroupId
 * defaulting to 0, search and state flags. Page starts at 1 and PerPage at 10, while Pagination
 * defaults to false.
 */
using Bellavex.Restaurant.Data.Common.Interfaces;

namespace Bellavex.Restaurant.Business.Services.Params
{
    public class TableParams : IPaginationParams
    {
        public int LanguageIdToTranslate { get; set; }
        public bool TranslateForUser { get; set; }
        public bool KeyValue { get; set; }
        public int TableGroupId { get; set; }
        public string Search { get; set; }
        public bool Deleted { get; set; }
        public bool? Active { get; set; }
        public int Page { get; set; } = 1;
        public int PerPage { get; set; } = 10;
        public bool Pagination { get; set; }
    }
}
