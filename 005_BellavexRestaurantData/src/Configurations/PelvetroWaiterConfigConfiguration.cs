namespace Bellavex.Restaurant.Data.Configurations
{
    using Entity;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;

    public class
        PelvetroWaiterConfigEntityTypeConfiguration : IEntityTypeConfiguration<PelvetroWaiterConfig>
    {
        public void Configure(
            EntityTypeBuilder<PelvetroWaiterConfig> builder)
        {
            // These defaults apply only when EF omits the column on insert. EF always sends
            // these values, so false is stored as false.
            builder.Property(b => b.IsCancelNoteMandatoryForOrder).HasDefaultValue(true).ValueGeneratedNever();
            builder.Property(b => b.IsCancelNoteMandatoryForOrderProduct).HasDefaultValue(true).ValueGeneratedNever();
            builder.Property(b => b.Editable).HasDefaultValue(true).ValueGeneratedNever();
            builder.Property(b => b.IsNamedModuleActive).HasDefaultValue(true).ValueGeneratedNever();
        }
    }
}
