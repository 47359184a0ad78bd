/*
 * Ties CourierDetail one-to-one to User through CourierId rather than a UserId column, with EF
 * keeping a unique index on it.
 */
namespace Bellavex.Restaurant.Data.Configurations
{
    using Entity;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;

    class CourierDetailConfiguration : IEntityTypeConfiguration<CourierDetail>
    {
        public void Configure(EntityTypeBuilder<CourierDetail> builder)
        {
            builder.HasOne(x => x.User).WithOne(x => x.CourierDetail)
                .HasForeignKey<CourierDetail>(x => x.CourierId);
        }
    }
}
