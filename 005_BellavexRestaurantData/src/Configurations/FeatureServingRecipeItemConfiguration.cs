/*
 * Maps recipe items with a soft-delete index and an optional parent recipe link.
 */
namespace Bellavex.Restaurant.Data.Configurations
{
    using Entity;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;

    class FeatureServingRecipeItemConfiguration : IEntityTypeConfiguration<FeatureServingRecipeItem>
    {
        public void Configure(EntityTypeBuilder<FeatureServingRecipeItem> builder)
        {
            builder.HasIndex(x => x.Deleted);
            // Deleting a recipe clears FeatureServingRecipeId only on loaded items; the database
            // refuses while unloaded items remain.
            builder.HasOne(x => x.FeatureServingRecipe).WithMany(x => x.FeatureServingRecipeItems)
                .HasForeignKey(x => x.FeatureServingRecipeId)
                .OnDelete(DeleteBehavior.ClientSetNull);
        }
    }
}
