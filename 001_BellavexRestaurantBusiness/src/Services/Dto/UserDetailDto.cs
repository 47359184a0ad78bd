namespace Bellavex.Restaurant.Business.Services.Dto {
    /// <summary>
    /// The full user view that UserService.Get returns: UserDto plus active flag, addresses,
    /// creation date and default language.
    /// </summary>
    public class UserDetailDto : UserDto {
        public bool Active { get; set; }
        public List<AddressDto> Addresses { get; set; }
        public DateTime CreateDate { get; set; }
        public LanguageDto DefaultTranslateLanguage { get; set; }
    }
}
