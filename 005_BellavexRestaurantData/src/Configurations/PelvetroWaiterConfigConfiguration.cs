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
            // These defaults apply only when EF omits the column on insert. A bool still at false
            // is omitted, so false is stored as true.
            builder.Property(b => b.IsCancelNoteMandatoryForOrder).HasDefaultValue(true);
            builder.Property(b => b.IsCancelNoteMandatoryForOrderProduct).HasDefaultValue(true);
            builder.Property(b => b.Editable).HasDefaultValue(true);
            builder.Property(b => b.IsNamedModuleActive).HasDefaultValue(true);
        }
    }
}
