/*
 * Configures the Entity Framework Core mapping of income and expense transactions, indexing the
 * end-of-day and creating-user ids.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Data.Configurations;

internal class IncomeExpenseTransactionEntityConfiguration : IEntityTypeConfiguration<IncomeExpenseTransaction>
{
    public void Configure(EntityTypeBuilder<IncomeExpenseTransaction> builder)
    {
        builder.HasIndex(x => x.EndOfDayId);
        builder.HasIndex(x => x.CreatedByUserId);
        // Multiplier is stored as an integer, and EF omits the column on insert when it holds the
        // enum's CLR default, so the database default Income applies.
        builder.Property(b => b.Multiplier).HasConversion<int>().HasDefaultValue(MoneyTransMultipliers.Income);
    }
}
