/*
 * Adds two nullable columns to the Orders table, a free-product count and a free-product total
 * price, and drops both again when the migration is rolled back.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220423095720_z_Order_FreeOrderProduct_Count_And_Price")]
    public partial class z_Order_FreeOrderProduct_Count_And_Price : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing order rows simply get NULL and no default value is needed.
            migrationBuilder.AddColumn<int>(
                name: "FreeProductCount",
                table: "Orders",
                type: "int",
                nullable: true);

            // decimal(18,2) allows up to 16 digits before the point and two after it.
            migrationBuilder.AddColumn<decimal>(
                name: "FreeProductTotalPrice",
                table: "Orders",
                type: "decimal(18,2)",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards any values already stored in these columns.
            migrationBuilder.DropColumn(
                name: "FreeProductCount",
                table: "Orders");

            migrationBuilder.DropColumn(
                name: "FreeProductTotalPrice",
                table: "Orders");
        }
    }
}
