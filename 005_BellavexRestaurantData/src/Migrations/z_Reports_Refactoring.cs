/*
 * Declares an Entity Framework Core migration bound to PrisarelContext, ordered among migrations
 * by its timestamped identifier.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220414134522_z_Reports_Refactoring")]
    public partial class z_Reports_Refactoring : Migration
    {
        /// <summary>
        /// An empty parameterless constructor, which EF Core uses when it creates the migration.
        /// </summary>
        public z_Reports_Refactoring()
        {
        }
    }
}
