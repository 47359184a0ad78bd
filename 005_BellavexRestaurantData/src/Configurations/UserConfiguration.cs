/*
 * Links users to a default translation language and, through UserId, to rows in Roles, both with
 * Restrict delete. It also indexes PhoneNumber and AltPhoneNumber.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class UserConfiguration : IEntityTypeConfiguration<User>
{
    public void Configure(EntityTypeBuilder<User> builder)
    {

        builder.HasOne(x => x.DefaultTranslateLanguage)
            .WithMany(x => x.Users)
            .HasForeignKey(x => x.DefaultTranslateLanguageId)
            .OnDelete(DeleteBehavior.Restrict);

        builder.HasMany(u => u.Roles)
            .WithOne(u => u.User)
            .HasForeignKey(ur => ur.UserId)
            .OnDelete(DeleteBehavior.Restrict);


        // These are plain, non-unique indexes: lookups by either phone number run faster, but
        // duplicate numbers are still allowed.
        builder.HasIndex(x => x.AltPhoneNumber);
        builder.HasIndex(x => x.PhoneNumber);
    }
}
