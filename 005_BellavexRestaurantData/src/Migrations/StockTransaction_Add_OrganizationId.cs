using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Bellavex.Restaurant.Data;

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220429080030_StockTransaction_Add_OrganizationId")]
    public partial class StockTransaction_Add_OrganizationId : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Rows already in the table receive the first organization, 1, so the column can be
            // non-nullable.
            migrationBuilder.AddColumn<int>(
                name: "OrganizationId",
                table: "StockTransactions",
                type: "int", nullable: false, defaultValue: 1);


            // Rows already in the table receive 1.
            migrationBuilder.AddColumn<int>(
                name: "OrganizationId",
                table: "MaterialUnitPrices",
                type: "int", nullable: false, defaultValue: 1);

            migrationBuilder.CreateIndex(
                name: "IX_StockTransactions_OrganizationId",
                table: "StockTransactions",
                column: "OrganizationId");

            // Existing rows hold 1 at this point, the first organization, as the key requires.
            // Restrict blocks deleting an organization while stock transactions still reference it.
            migrationBuilder.AddForeignKey(
                 name: "FK_StockTransactions_Organizations_OrganizationId",
                 table: "StockTransactions",
                 column: "OrganizationId",
                 principalTable: "Organizations",
                 principalColumn: "Id",
                 onDelete: ReferentialAction.Restrict
                 );
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The key and index are removed before the column, because SQL Server refuses to drop
            // a column that a constraint or index still uses.
            migrationBuilder.DropForeignKey("FK_StockTransactions_Organizations_OrganizationId", "StockTransactions");
            migrationBuilder.DropIndex(
                name: "IX_StockTransactions_OrganizationId",
                table: "StockTransactions");

            migrationBuilder.DropColumn(
               name: "OrganizationId",
               table: "StockTransactions");

            migrationBuilder.DropColumn(
                name: "OrganizationId",
                table: "MaterialUnitPrices");
        }
    }
}
