/*
 * User listing options implementing IPaginationParams: user-category flags, search, Deleted,
 * translation settings and a nullable Active filter. Page defaults to 1 and PerPage to 10 whenever
 * the caller sets neither, and Pagination stays false unless set.
 */
using Bellavex.Restaurant.Data.Common.Interfaces;

namespace Bellavex.Restaurant.Business.Services.Params
{
    public class UserParams : IPaginationParams
    {
        public bool Detail { get; set; }
        public bool KeyValue { get; set; }
        public bool AdminGroup { get; set; }
        public bool Employee { get; set; }
        public bool CaseGroup { get; set; }
        public bool Packet { get; set; }
        public bool Customer { get; set; }
        public string Search { get; set; }
        public bool Deleted { get; set; }
        public bool TranslateForUser { get; set; }
        public int LanguageIdToTranslate { get; set; }
        public bool? Active { get; set; }
        public int Page { get; set; } = 1;
        public int PerPage { get; set; } = 10;
        public bool Pagination { get; set; }
    }
}
