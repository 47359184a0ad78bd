using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations
{
    internal class PelvetroCashierConfigEntityConfiguration : IEntityTypeConfiguration<PelvetroCashierConfig>
    {
        public void Configure(EntityTypeBuilder<PelvetroCashierConfig> builder)
        {
            // Database defaults apply only when the column is omitted from the insert; a bool
            // false set in code is treated as unset, so it still ends up true.
            builder.Property(b => b.IsCancelNoteMandatoryForOrder).HasDefaultValue(true);
            builder.Property(b => b.IsCancelNoteMandatoryForOrderProduct).HasDefaultValue(true);
            builder.Property(b => b.IsTableOrderModuleActive).HasDefaultValue(true);
            builder.Property(b => b.IsPacketOrderModuleActive).HasDefaultValue(true);
            builder.Property(b => b.IsComeGetModuleActive).HasDefaultValue(true);
        }
    }
}
