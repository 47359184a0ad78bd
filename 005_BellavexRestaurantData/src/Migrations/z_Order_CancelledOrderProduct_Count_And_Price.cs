/*
 * Schema migration that adds two nullable columns to the Orders table, a cancelled product count
 * and a cancelled product total price, and whose Down removes both again to restore the earlier
 * schema.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Bellavex.Restaurant.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220423105042_z_Order_CancelledOrderProduct_Count_And_Price")]
    public partial class z_Order_CancelledOrderProduct_Count_And_Price : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in Orders get NULL here rather than a default of zero.
            migrationBuilder.AddColumn<int>(
                name: "CancelledProductCount",
                table: "Orders",
                type: "int",
                nullable: true);

            // decimal(18,2) holds up to 18 digits, two of them after the decimal point.
            migrationBuilder.AddColumn<decimal>(
                name: "CancelledProductTotalPrice",
                table: "Orders",
                type: "decimal(18,2)",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping these columns discards any values already stored in them.
            migrationBuilder.DropColumn(
                name: "CancelledProductCount",
                table: "Orders");

            migrationBuilder.DropColumn(
                name: "CancelledProductTotalPrice",
                table: "Orders");
        }
    }
}
