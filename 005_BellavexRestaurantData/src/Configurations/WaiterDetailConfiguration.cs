/*
 * Entity Framework Core mapping that makes WaiterDetail and User a one-to-one pair, with
 * WaiterDetail holding the UserId key.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Utils;

namespace Bellavex.Restaurant.Data.Configurations
{
    internal class WaiterDetailConfiguration : IEntityTypeConfiguration<WaiterDetail>
    {
        public void Configure(EntityTypeBuilder<WaiterDetail> builder)
        {
            // The generic argument on HasForeignKey marks WaiterDetail as the dependent side,
            // because a one-to-one link could place the key on either entity.
            builder.HasOne(x => x.User)
                .WithOne(x => x.WaiterDetail)
                .HasForeignKey<WaiterDetail>(x => x.UserId);
        }
    }
}
