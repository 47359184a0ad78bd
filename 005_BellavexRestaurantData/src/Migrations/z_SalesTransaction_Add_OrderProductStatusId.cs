/*
 * Entity Framework Core migration that adds a nullable integer column OrderProductStatusId to the
 * SalesTransactions table when applied, and drops that column again when rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220421134321_z_SalesTransaction_Add_OrderProductStatusId")]
    public partial class z_SalesTransaction_Add_OrderProductStatusId : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so rows already in SalesTransactions simply hold NULL and no
            // default value is needed.
            migrationBuilder.AddColumn<int>(
                name: "OrderProductStatusId",
                table: "SalesTransactions",
                type: "int",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards every value stored in this column.
            migrationBuilder.DropColumn(
                name: "OrderProductStatusId",
                table: "SalesTransactions");
        }
    }
}
