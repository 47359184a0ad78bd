/*
 * Defines the join row between features and feature groups, with a composite key on both ids and a
 * relationship to each side.
 */
namespace Bellavex.Restaurant.Data.Configurations
{
    using Entity;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;

    class FeatureGroupFeatureConfiguration : IEntityTypeConfiguration<FeatureGroupFeature>
    {
        public void Configure(EntityTypeBuilder<FeatureGroupFeature> builder)
        {
            // FeatureId leads the key, so lookups by group use the separate index EF adds for the
            // FeatureGroupId foreign key.
            builder.HasKey(x => new { x.FeatureId, x.FeatureGroupId });
            // FeatureGroup.Features and Feature.FeatureGroups hold these join rows, not the
            // entities on the other side.
            builder.HasOne(x => x.FeatureGroup).WithMany(x => x.Features)
                .HasForeignKey(x => x.FeatureGroupId)
                .OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(x => x.Feature).WithMany(x => x.FeatureGroups)
                .HasForeignKey(x => x.FeatureId)
                .OnDelete(DeleteBehavior.ClientSetNull);
        }
    }
}
