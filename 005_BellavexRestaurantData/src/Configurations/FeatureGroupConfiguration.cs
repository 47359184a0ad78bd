/*
 * Mirrors the Feature mapping for FeatureGroup: a soft-delete index, optional language and
 * organization links, and an OrganizationId index.
 */
namespace Bellavex.Restaurant.Data.Configurations
{
    using Entity;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;
    
    class FeatureGroupConfiguration : IEntityTypeConfiguration<FeatureGroup>
    {
        public void Configure(EntityTypeBuilder<FeatureGroup> builder)
        {
            builder.HasIndex(x => x.Deleted);
            builder.HasOne(x => x.Language).WithMany(x => x.FeatureGroups)
                .HasForeignKey(x => x.LanguageId)
                .OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(x => x.Organization).WithMany(x => x.FeatureGroups)
                .HasForeignKey(x => x.OrganizationId)
                .OnDelete(DeleteBehavior.ClientSetNull);
            // EF indexes foreign keys by convention, so this explicit call configures that same
            // index rather than adding a second one.
            builder.HasIndex(x => x.OrganizationId);
        }
    }
}
