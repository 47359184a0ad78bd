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
            // Every option here defaults to true in the database. Because of the bool sentinel, a
            // new row cannot be saved with any of these options false; it can only be changed by a
            // later update.
            builder.Property(b => b.IsCancelNoteMandatoryForOrder).HasDefaultValue(true);
            builder.Property(b => b.IsCancelNoteMandatoryForOrderProduct).HasDefaultValue(true);
            builder.Property(b => b.Editable).HasDefaultValue(true);
            builder.Property(b => b.OrderAutoClose).HasDefaultValue(true);
            builder.Property(b => b.OrderAutoSend).HasDefaultValue(true);
            builder.Property(b => b.HideServingDrawer).HasDefaultValue(true);
            builder.Property(b => b.OrderAutoPrint).HasDefaultValue(true);
            builder.Property(b => b.KioskModeEnabled).HasDefaultValue(true);
            builder.Property(b => b.SendOrderLogout).HasDefaultValue(true);
            builder.Property(b => b.IsTableOrderModuleActive).HasDefaultValue(true);
            builder.Property(b => b.IsPacketOrderModuleActive).HasDefaultValue(true);
            builder.Property(b => b.IsComeGetModuleActive).HasDefaultValue(true);
            builder.Property(b => b.IsSelfServiceModuleActive).HasDefaultValue(true);
            builder.Property(b => b.IsNamedModuleActive).HasDefaultValue(true);
        }
    }
}
