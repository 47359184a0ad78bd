/*
 * Maps Feature with an index on its soft-delete flag, optional links to a language and an
 * organization, and an index for per-organization queries.
 */
namespace Bellavex.Restaurant.Data.Configurations
{
    using Entity;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;
    
    class FeatureConfiguration : IEntityTypeConfiguration<Feature>
    {
        public void Configure(EntityTypeBuilder<Feature> builder)
        {
            builder.HasIndex(x => x.Deleted);
            // When a language is deleted, EF clears LanguageId on loaded features; the database
            // itself does not.
            builder.HasOne(x => x.Language).WithMany(x => x.Features)
                .HasForeignKey(x => x.LanguageId)
                .OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(x => x.Organization).WithMany(x => x.Features)
                .HasForeignKey(x => x.OrganizationId)
                .OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasIndex(x => x.OrganizationId);
        }
    }
}
