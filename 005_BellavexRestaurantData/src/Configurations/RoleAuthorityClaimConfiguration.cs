/*
 * Gives the role–claim link a composite key of RoleId and AuthorityClaimId, so a role can hold
 * each claim only once.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class RoleAuthorityClaimConfiguration : IEntityTypeConfiguration<RoleAuthorityClaim>
{
    public void Configure(EntityTypeBuilder<RoleAuthorityClaim> builder)
    {
        builder.HasKey(x => new { x.RoleId, x.AuthorityClaimId });

    }
}
