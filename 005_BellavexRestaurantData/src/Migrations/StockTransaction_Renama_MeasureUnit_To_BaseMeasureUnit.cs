/*
 * Entity Framework Core migration that renames the MeasureUnitId column to BaseMeasureUnitId in
 * the StockTransactions and StockReceiptItems tables, together with each table's index and foreign
 * key to MeasureUnits. Up and Down run the same three-phase sequence in opposite naming
 * directions: drop the foreign keys, rename the columns and indexes, then re-create the foreign
 * keys under names that match the new columns. Because the columns are renamed rather than dropped
 * and re-added, the stored unit references survive in both directions.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220427150939_StockTransaction_Renama_MeasureUnit_To_BaseMeasureUnit")]
    public partial class StockTransaction_Renama_MeasureUnit_To_BaseMeasureUnit : Migration
    {
        /// <summary>
        /// Both constraints are dropped before any column changes, and they are re-added only after
        /// all renames. Re-adding at the end lets each constraint reference the column under its
        /// new name.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The constraint name embeds the old column name, so it is removed here and re-created
            // at the end with a name ending in BaseMeasureUnitId.
            migrationBuilder.DropForeignKey(
                name: "FK_StockReceiptItems_MeasureUnits_MeasureUnitId",
                table: "StockReceiptItems");

            migrationBuilder.DropForeignKey(
                name: "FK_StockTransactions_MeasureUnits_MeasureUnitId",
                table: "StockTransactions");

            // Renaming keeps every existing row's value, whereas dropping and adding a column
            // would lose the references.
            migrationBuilder.RenameColumn(
                name: "MeasureUnitId",
                table: "StockTransactions",
                newName: "BaseMeasureUnitId");

            // Only the index name changes. The index still covers the same, now renamed, column.
            migrationBuilder.RenameIndex(
                name: "IX_StockTransactions_MeasureUnitId",
                table: "StockTransactions",
                newName: "IX_StockTransactions_BaseMeasureUnitId");

            migrationBuilder.RenameColumn(
                name: "MeasureUnitId",
                table: "StockReceiptItems",
                newName: "BaseMeasureUnitId");

            migrationBuilder.RenameIndex(
                name: "IX_StockReceiptItems_MeasureUnitId",
                table: "StockReceiptItems",
                newName: "IX_StockReceiptItems_BaseMeasureUnitId");

            // With NoAction, deleting a MeasureUnits row is not cascaded, and referencing rows are
            // not set to null; the database refuses the delete while rows still point to that
            // unit.
            migrationBuilder.AddForeignKey(
                name: "FK_StockReceiptItems_MeasureUnits_BaseMeasureUnitId",
                table: "StockReceiptItems",
                column: "BaseMeasureUnitId",
                principalTable: "MeasureUnits",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_StockTransactions_MeasureUnits_BaseMeasureUnitId",
                table: "StockTransactions",
                column: "BaseMeasureUnitId",
                principalTable: "MeasureUnits",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }

        /// <summary>
        /// Reverses Up step for step with old and new names swapped, so running Up then Down
        /// restores the previous column, index and constraint names.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_StockReceiptItems_MeasureUnits_BaseMeasureUnitId",
                table: "StockReceiptItems");

            migrationBuilder.DropForeignKey(
                name: "FK_StockTransactions_MeasureUnits_BaseMeasureUnitId",
                table: "StockTransactions");

            migrationBuilder.RenameColumn(
                name: "BaseMeasureUnitId",
                table: "StockTransactions",
                newName: "MeasureUnitId");

            migrationBuilder.RenameIndex(
                name: "IX_StockTransactions_BaseMeasureUnitId",
                table: "StockTransactions",
                newName: "IX_StockTransactions_MeasureUnitId");

            migrationBuilder.RenameColumn(
                name: "BaseMeasureUnitId",
                table: "StockReceiptItems",
                newName: "MeasureUnitId");

            migrationBuilder.RenameIndex(
                name: "IX_StockReceiptItems_BaseMeasureUnitId",
                table: "StockReceiptItems",
                newName: "IX_StockReceiptItems_MeasureUnitId");

            // Re-creates the original constraints only after the columns are named MeasureUnitId
            // again, keeping the same NoAction delete rule.
            migrationBuilder.AddForeignKey(
                name: "FK_StockReceiptItems_MeasureUnits_MeasureUnitId",
                table: "StockReceiptItems",
                column: "MeasureUnitId",
                principalTable: "MeasureUnits",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_StockTransactions_MeasureUnits_MeasureUnitId",
                table: "StockTransactions",
                column: "MeasureUnitId",
                principalTable: "MeasureUnits",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
