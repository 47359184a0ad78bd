/*
 * Makes CashierDetail the dependent side of a one-to-one with User via UserId, so EF gives each
 * user at most one cashier detail.
 */
namespace Bellavex.Restaurant.Data.Configurations
{
    using Entity;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;

    class CashierDetailConfiguration : IEntityTypeConfiguration<CashierDetail>
    {
        public void Configure(EntityTypeBuilder<CashierDetail> builder)
        {
            builder.HasOne(x => x.User).WithOne(x => x.CashierDetail)
                .HasForeignKey<CashierDetail>(x => x.UserId);
        }
    }
}
