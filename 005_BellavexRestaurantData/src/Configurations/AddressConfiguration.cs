/*
 * Maps Address: fixed precision for the coordinates, an optional province link, and plain
 * (non-unique) lookup indexes on both phone columns.
 */
namespace Bellavex.Restaurant.Data.Configurations
{
    using Entity;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;
    
    class AddressConfiguration : IEntityTypeConfiguration<Address>
    {
        public void Configure(EntityTypeBuilder<Address> builder)
        {
            // Precision 12 with scale 9 leaves three digits before the point, so 179.123456789
            // fits.
            builder.Property(e => e.Latitude).HasPrecision(12, 9);
            builder.Property(e => e.Longitude).HasPrecision(12, 9);

            // ClientSetNull: deleting a province clears ProvinceId only on addresses EF has
            // loaded; the database rejects the delete while other rows still reference it.
            builder.HasOne(x => x.Province).WithMany(x => x.Addresses)
                .HasForeignKey(x => x.ProvinceId)
                .OnDelete(DeleteBehavior.ClientSetNull); 

            builder.HasIndex(x => x.AltPhoneNumber);
            builder.HasIndex(x => x.PhoneNumber);
        }
    }
}
