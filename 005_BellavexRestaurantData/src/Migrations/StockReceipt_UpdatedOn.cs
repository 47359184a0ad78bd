/*
 * Renames the StockReceipts column ProcessedOn to UpdatedOn, and back again on rollback, as an EF
 * Core migration tied to PrisarelContext.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220429114404_StockReceipt_UpdatedOn")]
    /// <inheritdoc />
    public partial class StockReceipt_UpdatedOn : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Renaming in place keeps the stored values, which dropping and re-adding the column
            // would lose.
            migrationBuilder.RenameColumn(
                name: "ProcessedOn",
                table: "StockReceipts",
                newName: "UpdatedOn");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Mirrors Up exactly so that reverting restores the earlier column name.
            migrationBuilder.RenameColumn(
                name: "UpdatedOn",
                table: "StockReceipts",
                newName: "ProcessedOn");
        }
    }
}
