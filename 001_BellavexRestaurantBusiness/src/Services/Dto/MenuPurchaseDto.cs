namespace Bellavex.Restaurant.Business.Services.Dto
{
    /// <summary>
    /// Menu as the ordering screens show it, beside MenuGroupPurchaseDto and ProductPurchaseDto.
    /// </summary>
    public class MenuPurchaseDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Default { get; set; }
        public LanguageDto Language { get; set; }
    }
}
