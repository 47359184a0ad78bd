namespace Bellavex.Restaurant.Business.Services.Dto {
    public class MenuDetailDto : MenuDto {
        public List<MenuGroupKeyValueDto> MenuGroups { get; set; }
    }
}
