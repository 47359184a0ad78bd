/*
 * Gives user–claim links a composite key of UserId and AuthorityClaimId, so the same claim cannot
 * be stored twice for one user.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class UserAuthorityClaimConfiguration : IEntityTypeConfiguration<UserAuthorityClaim>
{
    public void Configure(EntityTypeBuilder<UserAuthorityClaim> builder)
    {
        builder.HasKey(x => new { x.UserId, x.AuthorityClaimId });

    }
}
