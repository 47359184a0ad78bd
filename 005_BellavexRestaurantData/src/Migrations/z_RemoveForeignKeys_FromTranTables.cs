/*
 * Detaches the three transaction tables from the tables they point at. Up removes the six foreign
 * keys that tie MaterialTransactions, PaymentTransactions and SalesTransactions to EndOfDays,
 * MeasureUnits, PaymentTypes and Products, then drops the index on each of those six columns. The
 * columns and their data stay, so rows keep their ids but the database no longer checks them. Down
 * rebuilds the indexes first and then the constraints, mirroring Up in reverse.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220423191911_z_RemoveForeignKeys_FromTranTables")]
    public partial class z_RemoveForeignKeys_FromTranTables : Migration
    {
        /// <summary>
        /// Every constraint is dropped before any index. On providers that need an index to back a
        /// foreign key, dropping an index while its key still exists would fail.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // After this step, the EndOfDayId values in MaterialTransactions are no longer checked
            // against EndOfDays. Deleting an EndOfDays row also stops removing its transactions.
            migrationBuilder.DropForeignKey(
                name: "FK_MaterialTransactions_EndOfDays_EndOfDayId",
                table: "MaterialTransactions");

            migrationBuilder.DropForeignKey(
                name: "FK_MaterialTransactions_MeasureUnits_MeasureUnitId",
                table: "MaterialTransactions");

            migrationBuilder.DropForeignKey(
                name: "FK_PaymentTransactions_EndOfDays_EndOfDayId",
                table: "PaymentTransactions");

            migrationBuilder.DropForeignKey(
                name: "FK_PaymentTransactions_PaymentTypes_PaymentTypeId",
                table: "PaymentTransactions");

            migrationBuilder.DropForeignKey(
                name: "FK_SalesTransactions_EndOfDays_EndOfDayId",
                table: "SalesTransactions");

            migrationBuilder.DropForeignKey(
                name: "FK_SalesTransactions_Products_ProductId",
                table: "SalesTransactions");

            // These six indexes each cover one of the columns whose keys were just dropped.
            // Lookups or joins on those columns lose them too.
            migrationBuilder.DropIndex(
                name: "IX_SalesTransactions_EndOfDayId",
                table: "SalesTransactions");

            migrationBuilder.DropIndex(
                name: "IX_SalesTransactions_ProductId",
                table: "SalesTransactions");

            migrationBuilder.DropIndex(
                name: "IX_PaymentTransactions_EndOfDayId",
                table: "PaymentTransactions");

            migrationBuilder.DropIndex(
                name: "IX_PaymentTransactions_PaymentTypeId",
                table: "PaymentTransactions");

            migrationBuilder.DropIndex(
                name: "IX_MaterialTransactions_EndOfDayId",
                table: "MaterialTransactions");

            migrationBuilder.DropIndex(
                name: "IX_MaterialTransactions_MeasureUnitId",
                table: "MaterialTransactions");
        }

        /// <summary>
        /// Indexes come back before the constraints that may rely on them. Re-adding a key fails if
        /// any row written while the keys were gone holds an id missing from its principal table,
        /// so such rows must be fixed before rolling back.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateIndex(
                name: "IX_SalesTransactions_EndOfDayId",
                table: "SalesTransactions",
                column: "EndOfDayId");

            migrationBuilder.CreateIndex(
                name: "IX_SalesTransactions_ProductId",
                table: "SalesTransactions",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_PaymentTransactions_EndOfDayId",
                table: "PaymentTransactions",
                column: "EndOfDayId");

            migrationBuilder.CreateIndex(
                name: "IX_PaymentTransactions_PaymentTypeId",
                table: "PaymentTransactions",
                column: "PaymentTypeId");

            migrationBuilder.CreateIndex(
                name: "IX_MaterialTransactions_EndOfDayId",
                table: "MaterialTransactions",
                column: "EndOfDayId");

            migrationBuilder.CreateIndex(
                name: "IX_MaterialTransactions_MeasureUnitId",
                table: "MaterialTransactions",
                column: "MeasureUnitId");

            // With Cascade, deleting one EndOfDays row removes every material, payment and sales
            // transaction that carries its id, because three of the restored keys point at
            // EndOfDays.
            migrationBuilder.AddForeignKey(
                name: "FK_MaterialTransactions_EndOfDays_EndOfDayId",
                table: "MaterialTransactions",
                column: "EndOfDayId",
                principalTable: "EndOfDays",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_MaterialTransactions_MeasureUnits_MeasureUnitId",
                table: "MaterialTransactions",
                column: "MeasureUnitId",
                principalTable: "MeasureUnits",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_PaymentTransactions_EndOfDays_EndOfDayId",
                table: "PaymentTransactions",
                column: "EndOfDayId",
                principalTable: "EndOfDays",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // This is the only restored key without Cascade. A PaymentTypes row cannot be deleted
            // while any PaymentTransactions row still references it, whereas the other five keys
            // delete dependent rows instead of blocking.
            migrationBuilder.AddForeignKey(
                name: "FK_PaymentTransactions_PaymentTypes_PaymentTypeId",
                table: "PaymentTransactions",
                column: "PaymentTypeId",
                principalTable: "PaymentTypes",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_SalesTransactions_EndOfDays_EndOfDayId",
                table: "SalesTransactions",
                column: "EndOfDayId",
                principalTable: "EndOfDays",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // Deleting a Products row removes all sales transactions that carry its ProductId.
            migrationBuilder.AddForeignKey(
                name: "FK_SalesTransactions_Products_ProductId",
                table: "SalesTransactions",
                column: "ProductId",
                principalTable: "Products",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
