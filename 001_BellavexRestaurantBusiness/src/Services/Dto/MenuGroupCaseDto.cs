/*
 * Compact menu group view with its counts, parent id, child ids, products and translations.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    using System.Collections.Generic;
    public class MenuGroupCaseDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
        public bool SubMenuGroup { get; set; }
        /// <summary>
        /// Set directly rather than derived from ChildrenIds, unlike the computed count on
        /// MenuGroupDto.
        /// </summary>
        public int ChildrenCount { get; set; }
        public int ProductCount { get; set; }
        public List<ProductCaseDto> Products { get; set; }
        public int ParentId { get; set; }
        public List<int> ChildrenIds { get; set; }
        public List<MenuGroupTranslateDto> Translates { get; set; }
    }
}
