/*
 * Indexes Deleted and attaches each recipe item to its recipe through ServingRecipeId. Restrict
 * stops a recipe from being deleted while items still reference it, so the items must go first.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

public class ServingRecipesItemConfiguration : IEntityTypeConfiguration<ServingRecipeItem>
{
    public void Configure(EntityTypeBuilder<ServingRecipeItem> builder)
    {
        builder.HasIndex(x => x.Deleted);

        builder.HasOne(x => x.ServingRecipe)
            .WithMany(x => x.ServingRecipeItems)
            .HasForeignKey(x => x.ServingRecipeId)
            .OnDelete(DeleteBehavior.Restrict);
    }
}
