using Microsoft.EntityFrameworkCore;
using PrisaRel.Data.Domain;

namespace PrisaRel.Data
{
    /// <summary>
    /// The ERP tool's local database: closed days and their lines copied from the restaurant API.
    /// Rows keep the API's ids, so the keys are (Id, OrganizationId): the same id can come from
    /// different organizations.
    /// </summary>
    public class PrisarelContext : DbContext
    {
        public PrisarelContext(DbContextOptions<PrisarelContext> options) : base(options)
        {
        }

        public DbSet<EndOfDay> EndOfDays { get; set; } = null!;
        public DbSet<SalesTransactions> SalesTransactions { get; set; } = null!;
        public DbSet<MaterialTransactions> MaterialTransactions { get; set; } = null!;
        public DbSet<PaymentTransactions> PaymentTransactions { get; set; } = null!;

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<EndOfDay>().HasKey(x => new { x.Id, x.OrganizationId });
            modelBuilder.Entity<SalesTransactions>(b =>
            {
                b.HasKey(x => new { x.Id, x.OrganizationId });
                b.Property(x => x.TotalProductPrice).HasPrecision(18, 6);
                b.Property(x => x.TotalFeaturePrice).HasPrecision(18, 6);
                b.Property(x => x.TotalPrice).HasPrecision(18, 6);
            });
            modelBuilder.Entity<MaterialTransactions>(b =>
            {
                b.HasKey(x => new { x.Id, x.OrganizationId });
                b.Property(x => x.TotalQuantity).HasPrecision(18, 6);
            });
            modelBuilder.Entity<PaymentTransactions>(b =>
            {
                b.HasKey(x => new { x.Id, x.OrganizationId });
                b.Property(x => x.TotalPrice).HasPrecision(18, 6);
            });
        }
    }
}
