/*
 * Maps the report entity for EF Core. It caps Name length, stores both enum properties as
 * integers, ties each report to an organization, and indexes Deleted and OrganizationId for
 * filtering.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

public class PelvetroReportsConfiguration : IEntityTypeConfiguration<PelvetroReports>
{
    public void Configure(EntityTypeBuilder<PelvetroReports> builder)
    {
        builder
            .Property(x => x.Name)
             .HasMaxLength(2048);

        // The enum is stored as an int, so renumbering its members would change the meaning of
        // existing rows.
        builder
            .Property(b => b.ReportCategoryEnum)
            .HasConversion<int>();

        builder
            .Property(b => b.ReportTypeEnum)
            .HasConversion<int>();

        builder.HasOne(x => x.Organization)
            .WithMany(x => x.PelvetroReportTemplates)
            .HasForeignKey(x => x.OrganizationId)
            .OnDelete(DeleteBehavior.Restrict);
        builder
            .HasIndex(x => x.Deleted);


        builder.HasIndex(x => x.OrganizationId);

    }
}
