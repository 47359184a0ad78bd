/*
 * Wraps one list of menu groups and one list of products.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    using System.Collections.Generic;
    public class MenuGroupCaseListDto {
        public List<MenuGroupCaseDto> MenuGroups { get; set; }
        public List<ProductCaseDto> Products { get; set; }
    }
}
