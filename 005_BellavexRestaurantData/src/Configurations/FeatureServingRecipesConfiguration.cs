/*
 * Maps FeatureServingRecipe with a soft-delete index and an optional link to its serving.
 */
namespace Bellavex.Restaurant.Data.Configurations
{
    using Entity;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;

    public class FeatureServingRecipesConfiguration : IEntityTypeConfiguration<FeatureServingRecipe>
    {
        public void Configure(EntityTypeBuilder<FeatureServingRecipe> builder)
        {
            builder.HasIndex(x => x.Deleted);
           
            // When a serving is deleted, ServingId is nulled only on recipes EF is tracking.
            builder.HasOne(x => x.Serving).WithMany(x => x.FeatureServingRecipes)
                .HasForeignKey(x => x.ServingId)
                .OnDelete(DeleteBehavior.ClientSetNull);

        }
    }
}
