/*
 * Two read views of a menu group. MenuGroupDto carries scope, dates, menus, parent, children and
 * translations, with a child count worked out from the Children list. MenuGroupForMenuDto is a
 * lighter form for showing a group inside a menu with its products.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    using System.Collections.Generic;
    using Bellavex.Restaurant.Business.Common.Dto;
    public class MenuGroupDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
        public bool SubMenuGroup { get; set; }
        public RecordScopeDto RecordScope { get; set; }
        public System.DateTime CreateDate { get; set; }
        public System.DateTime UpdateDate { get; set; }
        /// <summary>
        /// Computed on each read, with no setter. If Children is null, the lifted comparison null
        /// &gt; 0 is false and the result is 0. An empty list also gives 0, and a list of 3 gives
        /// 3.
        /// </summary>
        public int ChildrenCount {
            get {
                return Children?.Count > 0 ? Children.Count : 0;
            }
        }
        public int ProductCount { get; set; }
        public int DisplayOrder { get; set; }
        public List<MenuKeyValueDto> Menus { get; set; }
        public MenuGroupKeyValueDto Parent { get; set; }
        public List<MenuGroupKeyValueDto> Children { get; set; }
        public List<MenuGroupTranslateDto> Translates { get; set; }
        public LanguageDto Language { get; set; }
    }
    /// <summary>
    /// Lighter menu group form with products as key-value summaries and no scope, dates, parent or
    /// children.
    /// </summary>
    public class MenuGroupForMenuDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
        public bool SubMenuGroup { get; set; }
        public int DisplayOrder { get; set; }
        public List<MenuGroupTranslateDto> Translates { get; set; }
        public LanguageDto Language { get; set; }
        public List<ProductKeyValueDto> Products { get; set; }

    }
}
