/*
 * Gives the organization-to-config row a composite key of OrganizationId then ApplicationConfigId,
 * so linking one organization to one config twice is rejected.
 */
namespace Bellavex.Restaurant.Data.Configurations
{
    using Entity;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;

    class ApplicationConfigOrganizationConfiguration : IEntityTypeConfiguration<ApplicationConfigOrganization>
    {
        public void Configure(EntityTypeBuilder<ApplicationConfigOrganization> builder)
        {
            builder.HasKey(x => new {x.OrganizationId, x.ApplicationConfigId});
        }
    }
}
