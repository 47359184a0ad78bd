/*
 * Defines an EF Core context whose sets are keyless result shapes for raw SQL queries that each
 * return a single id, price or VAT value.
 */
using GalvaTia.Data.Domain;
using Microsoft.EntityFrameworkCore;


namespace GalvaTia.Data
{
    public class GalvaTiaContext : DbContext
    {
        #region Ctor
        public GalvaTiaContext(DbContextOptions<GalvaTiaContext> options) : base(options)
        {
        }
        #endregion
        #region Query
        public DbSet<ReturnId> IdQuery { get; set; }
        public DbSet<ReturnPrice> PriceQuery { get; set; }
        public DbSet<ReturnVAT> VatQuery { get; set; }

        public class ReturnId
        {
            public int Id { get; set; }
        }

        public class ReturnPrice
        {
            public double Price { get; set; }
        }
        public class ReturnVAT
        {
            public decimal Vat { get; set; }
        }
        #endregion

        /// <summary>
        /// HasNoKey maps these types as keyless, so rows from raw queries can be read through them
        /// without a primary key, and EF Core does not track them for updates.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ReturnId>().HasNoKey();
            modelBuilder.Entity<ReturnPrice>().HasNoKey();
            modelBuilder.Entity<ReturnVAT>().HasNoKey();
        }
    }
}
