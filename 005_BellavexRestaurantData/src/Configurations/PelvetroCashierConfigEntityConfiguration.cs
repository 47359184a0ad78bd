using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations
{
    internal class PelvetroCashierConfigEntityConfiguration : IEntityTypeConfiguration<PelvetroCashierConfig>
    {
        public void Configure(EntityTypeBuilder<PelvetroCashierConfig> builder)
        {
            // Database defaults apply only when the column is omitted from the insert. EF always
            // sends these values, so false is stored as false.
            builder.Property(b => b.IsCancelNoteMandatoryForOrder).HasDefaultValue(true).ValueGeneratedNever();
            builder.Property(b => b.IsCancelNoteMandatoryForOrderProduct).HasDefaultValue(true).ValueGeneratedNever();
            builder.Property(b => b.IsTableOrderModuleActive).HasDefaultValue(true).ValueGeneratedNever();
            builder.Property(b => b.IsPacketOrderModuleActive).HasDefaultValue(true).ValueGeneratedNever();
            builder.Property(b => b.IsComeGetModuleActive).HasDefaultValue(true).ValueGeneratedNever();
        }
    }
}
