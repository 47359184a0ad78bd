 /*
  * Full read view of a menu group: its dates, order, flags and language. It also carries its
  * translations, parent and child summaries, and the menus it belongs to.
  */
 namespace Bellavex.Restaurant.Business.Services.Dto {
    using System.Collections.Generic;
    public class MenuGroupDetailDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public System.DateTime CreateDate { get; set; }
        public System.DateTime UpdateDate { get; set; }
        public int DisplayOrder { get; set; }
        public bool SubMenuGroup { get; set; }
        public LanguageDto Language { get; set; }
        public List<MenuGroupTranslateDto> Translates { get; set; }
        public MenuGroupKeyValueDto Parent { get; set; }
        public List<MenuGroupKeyValueDto> Children { get; set; }
        public bool Active { get; set; }
        public List<MenuKeyValueDto> Menus { get; set; }
    }
}
