/*
 * Keys each company-to-config row by CompanyId and ApplicationConfigId together, so storing the
 * same pair twice fails on insert.
 */
namespace Bellavex.Restaurant.Data.Configurations
{
    using Entity;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;

    class ApplicationConfigCompanyConfiguration : IEntityTypeConfiguration<ApplicationConfigCompany>
    {
        public void Configure(EntityTypeBuilder<ApplicationConfigCompany> builder)
        {
            builder.HasKey(x => new {x.CompanyId, x.ApplicationConfigId});
        }
    }
}
