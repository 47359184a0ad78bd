/*
 * An Entity Framework Core migration on the OrderPaymentTransfers table. Up renames the Paid
 * column to PaidTotal and adds a required decimal PaidOnDay column. Down undoes both steps in
 * reverse order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220423074249_z_OrderPaymentTransfers_RenemaPaid_Add_PaidOnDay")]
    public partial class z_OrderPaymentTransfers_RenemaPaid_Add_PaidOnDay : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.RenameColumn(
                name: "Paid",
                table: "OrderPaymentTransfers",
                newName: "PaidTotal");

            // Because the column is non-nullable, existing rows receive the default of 0;
            // decimal(18,2) stores two decimal places.
            migrationBuilder.AddColumn<decimal>(
                name: "PaidOnDay",
                table: "OrderPaymentTransfers",
                type: "decimal(18,2)",
                nullable: false,
                defaultValue: 0m);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "PaidOnDay",
                table: "OrderPaymentTransfers");

            // A rename keeps the stored values, so the PaidTotal amounts return under Paid.
            migrationBuilder.RenameColumn(
                name: "PaidTotal",
                table: "OrderPaymentTransfers",
                newName: "Paid");
        }
    }
}
