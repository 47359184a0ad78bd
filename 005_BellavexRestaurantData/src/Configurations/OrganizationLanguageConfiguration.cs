/*
 * Gives the organization-language link table a composite key of LanguageId then OrganizationId, so
 * each language appears at most once per organization.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class OrganizationLanguageConfiguration : IEntityTypeConfiguration<OrganizationLanguage>
{
    public void Configure(EntityTypeBuilder<OrganizationLanguage> builder)
    {
        builder.HasKey(x => new { LanguageId = x.LanguageId, OrganizationId = x.OrganizationId });
    }
}
