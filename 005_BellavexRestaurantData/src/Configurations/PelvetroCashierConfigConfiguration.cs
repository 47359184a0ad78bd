/*
 * Gives every cashier configuration flag a database default of true, so rows inserted without
 * these columns start with each option on. Inserts through EF still store the flags exactly as the
 * entity holds them.
 */
namespace Bellavex.Restaurant.Data.Configurations
{
    using Entity;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;

    public class
        PelvetroCashierConfigEntityTypeConfiguration : IEntityTypeConfiguration<PelvetroCashierConfig>
    {
        public void Configure(
            EntityTypeBuilder<PelvetroCashierConfig> builder)
        {
            // Every option here defaults to true in the database. EF always sends these values, so a
            // new row is saved with the options it holds, false included.
            builder.Property(b => b.IsCancelNoteMandatoryForOrder).HasDefaultValue(true).ValueGeneratedNever();
            // Without ValueGeneratedNever, EF would skip a false flag on insert as the unset CLR
            // default, and the database would store true instead.
            builder.Property(b => b.IsCancelNoteMandatoryForOrderProduct).HasDefaultValue(true).ValueGeneratedNever();
            builder.Property(b => b.Editable).HasDefaultValue(true).ValueGeneratedNever();
            builder.Property(b => b.OrderAutoClose).HasDefaultValue(true).ValueGeneratedNever();
            builder.Property(b => b.OrderAutoSend).HasDefaultValue(true).ValueGeneratedNever();
            builder.Property(b => b.HideServingDrawer).HasDefaultValue(true).ValueGeneratedNever();
            builder.Property(b => b.OrderAutoPrint).HasDefaultValue(true).ValueGeneratedNever();
            builder.Property(b => b.KioskModeEnabled).HasDefaultValue(true).ValueGeneratedNever();
            builder.Property(b => b.SendOrderLogout).HasDefaultValue(true).ValueGeneratedNever();
            // Each module flag follows the same pattern; a new flag needs both calls, or a false
            // value would be saved as true.
            builder.Property(b => b.IsTableOrderModuleActive).HasDefaultValue(true).ValueGeneratedNever();
            builder.Property(b => b.IsPacketOrderModuleActive).HasDefaultValue(true).ValueGeneratedNever();
            builder.Property(b => b.IsComeGetModuleActive).HasDefaultValue(true).ValueGeneratedNever();
            builder.Property(b => b.IsSelfServiceModuleActive).HasDefaultValue(true).ValueGeneratedNever();
            builder.Property(b => b.IsNamedModuleActive).HasDefaultValue(true).ValueGeneratedNever();
        }
    }
}
