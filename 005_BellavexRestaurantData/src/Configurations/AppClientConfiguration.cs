/*
 * Links AppClient to an optional license through ActivationKeyId, and caps at 255 characters and
 * indexes both ClientName and UUID for lookups.
 */
namespace Bellavex.Restaurant.Data.Configurations
{
    using Entity;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;
    
    class AppClientConfiguration : IEntityTypeConfiguration<AppClient>
    {
        public void Configure(EntityTypeBuilder<AppClient> builder)
        {
            // Removing a license nulls ActivationKeyId only on tracked clients; untracked rows
            // that still point at it make the database refuse the delete.
            builder.HasOne(e => e.License).WithMany(e => e.AppClients)
                .HasForeignKey(e => e.ActivationKeyId)
                .OnDelete(DeleteBehavior.ClientSetNull);
            builder.Property(b => b.ClientName).HasMaxLength(255);
            builder.HasIndex(x => x.ClientName);
            builder.Property(b => b.UUID).HasMaxLength(255);
            builder.HasIndex(x => x.UUID);
        }
    }
}
