/*
 * Keys the user–address link on AddressId and UserId together, so an address is linked to a given
 * user only once.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class UserAddressConfiguration : IEntityTypeConfiguration<UserAddress>
{

    public void Configure(EntityTypeBuilder<UserAddress> builder)
    {
        builder.HasKey(x => new { x.AddressId, x.UserId });

    }
}
