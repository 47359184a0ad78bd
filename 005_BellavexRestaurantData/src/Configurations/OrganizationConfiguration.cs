/*
 * Maps the Organization entity for EF Core: a unique reference key, a self-referencing head office
 * to branch link, links to default language, currency unit and users, and column defaults for
 * order numbering, reprint mode and stock tracking. All four relationships use Restrict, so a head
 * office, language or currency unit cannot be deleted while an organization references it, nor an
 * organization while users still point to it.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Data.Configurations;

internal class OrganizationConfiguration : IEntityTypeConfiguration<Organization>
{
    public void Configure(EntityTypeBuilder<Organization> builder)
    {
        builder.HasIndex(x => x.ReferenceKey).IsUnique();

        // Self reference: each branch stores its head office's id, so the head office cannot be
        // deleted while any branch still names it.
        builder.HasOne(x => x.HeadOffice).WithMany(x => x.Branches).HasForeignKey(x => x.HeadOfficeId).OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(x => x.DefaultLanguage).WithMany(x => x.Organizations).HasForeignKey(x => x.DefaultLanguageId).OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(x => x.DefaultCurrencyUnit).WithMany(x => x.Organizations).HasForeignKey(x => x.DefaultCurrencyUnitId).OnDelete(DeleteBehavior.Restrict);

        builder.HasMany(x => x.Users).WithOne(x => x.Organization).HasForeignKey(x => x.OrganizationId).OnDelete(DeleteBehavior.Restrict);

        builder.Property(x => x.MovedOrderReprintMode).HasConversion<int>().HasDefaultValue(MovedOrderReprintModes.Always);

        // ValueGeneratedNever makes EF always send these flags; otherwise a false value, being the
        // CLR default, would be left out on insert and the database default true would be stored
        // instead.
        builder.Property(p => p.GenerateServeOrderNo).HasDefaultValue(true).ValueGeneratedNever();
        builder.Property(p => p.GeneratePacketOrderNo).HasDefaultValue(true).ValueGeneratedNever();
        builder.Property(p => p.GenerateComeGetOrderNo).HasDefaultValue(true).ValueGeneratedNever();

        builder.Property(p => p.MaxOrderNoStart).HasDefaultValue(0);
        builder.Property(p => p.ServeMaxOrderNoStart).HasDefaultValue(0);
        builder.Property(p => p.PacketMaxOrderNoStart).HasDefaultValue(0);
        builder.Property(p => p.ComeGetMaxOrderNoStart).HasDefaultValue(0);

        builder.Property(b => b.TrackStocks).HasDefaultValue(false);
    }
}
