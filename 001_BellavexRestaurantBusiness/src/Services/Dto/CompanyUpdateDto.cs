/*
 * Carries only a company name, with no id field.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class CompanyUpdateDto {
        public string Name { get; set; }
    }
}
