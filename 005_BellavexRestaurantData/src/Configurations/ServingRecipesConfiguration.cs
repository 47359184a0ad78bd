/*
 * Indexes Deleted and links each recipe to its serving through ServingId. Restrict blocks deleting
 * a serving while recipes still reference it, so the recipes must be handled first.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

public class ServingRecipesConfiguration : IEntityTypeConfiguration<ServingRecipe>
{
    public void Configure(EntityTypeBuilder<ServingRecipe> builder)
    {
        builder.HasIndex(x => x.Deleted);

        builder.HasOne(x => x.Serving)
            .WithMany(x => x.ServingRecipes)
            .HasForeignKey(x => x.ServingId)
            .OnDelete(DeleteBehavior.Restrict);
    }
}
