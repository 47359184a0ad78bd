/*
 * Carries only the name needed to create a company.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class CompanyCreateDto {
        public string Name { get; set; }
    }
}
