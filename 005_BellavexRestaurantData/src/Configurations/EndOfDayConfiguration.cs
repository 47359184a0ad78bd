/*
 * Indexes end-of-day records by StartDate then DailyNo; the index is not unique, so duplicate
 * pairs are allowed.
 */
namespace Bellavex.Restaurant.Data.Configurations
{
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;
    using Bellavex.Restaurant.Entity;

    public class EndOfDayConfiguration : IEntityTypeConfiguration<EndOfDay>
    {
        public void Configure(EntityTypeBuilder<EndOfDay> builder)
        {
            builder.HasIndex(p => new{p.StartDate, p.DailyNo});
        }
    }
}
