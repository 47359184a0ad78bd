/*
 * Maps text entries to an organization and a language, both with Restrict delete, so neither can
 * be removed while entries reference it. Deleted, OrganizationId and LanguageId are indexed for
 * lookups, and the language side has no collection.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class TextDataConfiguration : IEntityTypeConfiguration<TextData>
{
    public void Configure(EntityTypeBuilder<TextData> builder)
    {
        builder.HasIndex(x => x.Deleted);

        builder.HasOne(x => x.Organization)
            .WithMany(x => x.TextDatas)
            .HasForeignKey(x => x.OrganizationId)
            .OnDelete(DeleteBehavior.Restrict);

        builder.HasIndex(x => x.OrganizationId);


        builder.HasOne(x => x.Language)
           .WithMany()
           .HasForeignKey(x => x.LanguageId)
           .OnDelete(DeleteBehavior.Restrict);

        builder.HasIndex(x => x.LanguageId);
    }
}
