/*
 * Reworks how stock records point at measure units. Up removes the base-unit columns and the
 * per-price unit columns, renames the receipt item unit column, and gives stock transactions,
 * products, materials and unit prices a StockMeasureUnitId, with a multiplier on transactions.
 * Up's steps must run in order: each constraint or index on a column is dropped before that column
 * is dropped, renamed or altered, and each foreign key is added only after its column exists and
 * has been filled. Down reverses the schema changes, but the columns it re-adds start empty, so
 * earlier values are not restored. The attributes bind the migration to PrisarelContext and place
 * it among the other migrations by its identifier.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220429151206_StockMeasureUnit")]
    public partial class StockMeasureUnit : Migration
    {
        /// <summary>
        /// Applies the schema change. Values are carried over only where a column is renamed or
        /// copied by the SQL step.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // SQL Server will not drop, rename or alter a column while a foreign key depends on
            // it, so these keys go first. Three come back near the end of Up, under a new name or
            // with a new delete rule; the two on BaseMeasureUnitId do not.
            migrationBuilder.DropForeignKey(
                name: "FK_StockReceiptItems_MeasureUnits_BaseMeasureUnitId",
                table: "StockReceiptItems");

            migrationBuilder.DropForeignKey(
                name: "FK_StockReceiptItems_MeasureUnits_MeasureUnitId",
                table: "StockReceiptItems");

            // EndOfDayId itself is not changed. This key is dropped only so it can be re-added
            // with a different delete rule, because a delete rule cannot be changed in place.
            migrationBuilder.DropForeignKey(
                name: "FK_StockTransactions_EndOfDays_EndOfDayId",
                table: "StockTransactions");

            migrationBuilder.DropForeignKey(
                name: "FK_StockTransactions_MeasureUnits_BaseMeasureUnitId",
                table: "StockTransactions");

            migrationBuilder.DropForeignKey(
                name: "FK_StockTransactions_MeasureUnits_MeasureUnitId",
                table: "StockTransactions");

            // These indexes cover the BaseMeasureUnitId columns and must be removed before those
            // columns can be dropped.
            migrationBuilder.DropIndex(
                name: "IX_StockTransactions_BaseMeasureUnitId",
                table: "StockTransactions");

            migrationBuilder.DropIndex(
                name: "IX_StockReceiptItems_BaseMeasureUnitId",
                table: "StockReceiptItems");

            // Dropping these columns discards their values; nothing in Up copies them anywhere
            // first.
            migrationBuilder.DropColumn(
                name: "BaseMeasureUnitId",
                table: "StockTransactions");

            migrationBuilder.DropColumn(
                name: "BaseMeasureUnitId",
                table: "StockReceiptItems");

            migrationBuilder.DropColumn(
                name: "BaseMeasureUnitMultiplier",
                table: "StockReceiptItems");

            // MaterialUnitPrices loses both of its unit columns. The single replacement column
            // added later starts at 0 for every existing price.
            migrationBuilder.DropColumn(
                name: "BaseMeasureUnitId",
                table: "MaterialUnitPrices");

            migrationBuilder.DropColumn(
                name: "MeasureUnitId",
                table: "MaterialUnitPrices");

            // A rename keeps the stored values, so each receipt item keeps its unit id under the
            // new name. The index is renamed to match the name EF expects for the new column.
            migrationBuilder.RenameColumn(
                name: "MeasureUnitId",
                table: "StockReceiptItems",
                newName: "StockMeasureUnitId");

            migrationBuilder.RenameIndex(
                name: "IX_StockReceiptItems_MeasureUnitId",
                table: "StockReceiptItems",
                newName: "IX_StockReceiptItems_StockMeasureUnitId");

            // MeasureUnitId becomes required. With a default given, EF's SQL Server generator
            // first sets rows that were NULL to 0 and then applies NOT NULL. This runs before the
            // copy below, so the copy never reads a NULL.
            migrationBuilder.AlterColumn<int>(
                name: "MeasureUnitId",
                table: "StockTransactions",
                type: "int",
                nullable: false,
                defaultValue: 0,
                oldClrType: typeof(int),
                oldType: "int",
                oldNullable: true);

            // Every existing transaction takes its MeasureUnitId as StockMeasureUnitId and gets a
            // multiplier of 0. The foreign key on this column is created later in Up and checks
            // existing rows, so each row must already reference a real measure unit.
            migrationBuilder.AddColumn<int>(
                name: "StockMeasureUnitId",
                table: "StockTransactions",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Runs after the column exists, and until it runs each row holds the default 0. For
            // example, a transaction with MeasureUnitId 4 ends with StockMeasureUnitId 4.
            migrationBuilder.Sql(
                "UPDATE [StockTransactions] SET [StockMeasureUnitId] = [MeasureUnitId];");

            // decimal(18,2) keeps two decimal places. A multiplier of 1000 fits exactly, but 0.125
            // cannot be stored exactly.
            migrationBuilder.AddColumn<decimal>(
                name: "StockMeasureUnitMultiplier",
                table: "StockTransactions",
                type: "decimal(18,2)",
                nullable: false,
                defaultValue: 0m);

            // Nullable, so existing products start with NULL, which the foreign key added later
            // accepts.
            migrationBuilder.AddColumn<int>(
                name: "StockMeasureUnitId",
                table: "Products",
                type: "int",
                nullable: true);

            // Required, so existing prices get 0. Up creates no index or foreign key for this
            // column.
            migrationBuilder.AddColumn<int>(
                name: "StockMeasureUnitId",
                table: "MaterialUnitPrices",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Nullable like the Products column, so existing materials start with NULL.
            migrationBuilder.AddColumn<int>(
                name: "StockMeasureUnitId",
                table: "Materials",
                type: "int",
                nullable: true);

            // EF names each index IX_<table>_<column>. The later foreign keys use these columns.
            migrationBuilder.CreateIndex(
                name: "IX_StockTransactions_StockMeasureUnitId",
                table: "StockTransactions",
                column: "StockMeasureUnitId");

            migrationBuilder.CreateIndex(
                name: "IX_Products_StockMeasureUnitId",
                table: "Products",
                column: "StockMeasureUnitId");

            migrationBuilder.CreateIndex(
                name: "IX_Materials_StockMeasureUnitId",
                table: "Materials",
                column: "StockMeasureUnitId");

            // No onDelete is passed, so the migration builder's default action applies rather than
            // a cascade.
            migrationBuilder.AddForeignKey(
                name: "FK_Materials_MeasureUnits_StockMeasureUnitId",
                table: "Materials",
                column: "StockMeasureUnitId",
                principalTable: "MeasureUnits",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Products_MeasureUnits_StockMeasureUnitId",
                table: "Products",
                column: "StockMeasureUnitId",
                principalTable: "MeasureUnits",
                principalColumn: "Id");

            // Cascade: deleting a measure unit also deletes every receipt item whose
            // StockMeasureUnitId points to it.
            migrationBuilder.AddForeignKey(
                name: "FK_StockReceiptItems_MeasureUnits_StockMeasureUnitId",
                table: "StockReceiptItems",
                column: "StockMeasureUnitId",
                principalTable: "MeasureUnits",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // Restrict: deleting an end-of-day row that any transaction still references fails.
            // Down puts back Cascade.
            migrationBuilder.AddForeignKey(
                name: "FK_StockTransactions_EndOfDays_EndOfDayId",
                table: "StockTransactions",
                column: "EndOfDayId",
                principalTable: "EndOfDays",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            // Re-added after the AlterColumn so that it covers the column in its new non-null
            // form.
            migrationBuilder.AddForeignKey(
                name: "FK_StockTransactions_MeasureUnits_MeasureUnitId",
                table: "StockTransactions",
                column: "MeasureUnitId",
                principalTable: "MeasureUnits",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            // With both unit columns restricted, a measure unit cannot be deleted while any
            // transaction names it in either column.
            migrationBuilder.AddForeignKey(
                name: "FK_StockTransactions_MeasureUnits_StockMeasureUnitId",
                table: "StockTransactions",
                column: "StockMeasureUnitId",
                principalTable: "MeasureUnits",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        /// <summary>
        /// Undoes Up in reverse order: keys first, then indexes, then columns, then the old columns
        /// and keys. Any data held only in columns that Up added is lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The keys Up added must go before their columns can be dropped or renamed.
            migrationBuilder.DropForeignKey(
                name: "FK_Materials_MeasureUnits_StockMeasureUnitId",
                table: "Materials");

            migrationBuilder.DropForeignKey(
                name: "FK_Products_MeasureUnits_StockMeasureUnitId",
                table: "Products");

            migrationBuilder.DropForeignKey(
                name: "FK_StockReceiptItems_MeasureUnits_StockMeasureUnitId",
                table: "StockReceiptItems");

            migrationBuilder.DropForeignKey(
                name: "FK_StockTransactions_EndOfDays_EndOfDayId",
                table: "StockTransactions");

            migrationBuilder.DropForeignKey(
                name: "FK_StockTransactions_MeasureUnits_MeasureUnitId",
                table: "StockTransactions");

            migrationBuilder.DropForeignKey(
                name: "FK_StockTransactions_MeasureUnits_StockMeasureUnitId",
                table: "StockTransactions");

            // These indexes cover columns dropped below, so they are removed first.
            migrationBuilder.DropIndex(
                name: "IX_StockTransactions_StockMeasureUnitId",
                table: "StockTransactions");

            migrationBuilder.DropIndex(
                name: "IX_Products_StockMeasureUnitId",
                table: "Products");

            migrationBuilder.DropIndex(
                name: "IX_Materials_StockMeasureUnitId",
                table: "Materials");

            // Drops the copied unit ids and the multipliers; their values are not moved anywhere.
            migrationBuilder.DropColumn(
                name: "StockMeasureUnitId",
                table: "StockTransactions");

            migrationBuilder.DropColumn(
                name: "StockMeasureUnitMultiplier",
                table: "StockTransactions");

            migrationBuilder.DropColumn(
                name: "StockMeasureUnitId",
                table: "Products");

            migrationBuilder.DropColumn(
                name: "StockMeasureUnitId",
                table: "MaterialUnitPrices");

            migrationBuilder.DropColumn(
                name: "StockMeasureUnitId",
                table: "Materials");

            // Renaming back keeps each receipt item's unit id, and the index takes its earlier
            // name again.
            migrationBuilder.RenameColumn(
                name: "StockMeasureUnitId",
                table: "StockReceiptItems",
                newName: "MeasureUnitId");

            migrationBuilder.RenameIndex(
                name: "IX_StockReceiptItems_StockMeasureUnitId",
                table: "StockReceiptItems",
                newName: "IX_StockReceiptItems_MeasureUnitId");

            // Only the nullability changes; existing values stay, and rows set to 0 by Up keep 0.
            migrationBuilder.AlterColumn<int>(
                name: "MeasureUnitId",
                table: "StockTransactions",
                type: "int",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "int");

            // Every re-added column is nullable and is NULL on every row. The values Up dropped
            // are not recovered.
            migrationBuilder.AddColumn<int>(
                name: "BaseMeasureUnitId",
                table: "StockTransactions",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "BaseMeasureUnitId",
                table: "StockReceiptItems",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "BaseMeasureUnitMultiplier",
                table: "StockReceiptItems",
                type: "decimal(18,2)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "BaseMeasureUnitId",
                table: "MaterialUnitPrices",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "MeasureUnitId",
                table: "MaterialUnitPrices",
                type: "int",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_StockTransactions_BaseMeasureUnitId",
                table: "StockTransactions",
                column: "BaseMeasureUnitId");

            migrationBuilder.CreateIndex(
                name: "IX_StockReceiptItems_BaseMeasureUnitId",
                table: "StockReceiptItems",
                column: "BaseMeasureUnitId");

            migrationBuilder.AddForeignKey(
                name: "FK_StockReceiptItems_MeasureUnits_BaseMeasureUnitId",
                table: "StockReceiptItems",
                column: "BaseMeasureUnitId",
                principalTable: "MeasureUnits",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_StockReceiptItems_MeasureUnits_MeasureUnitId",
                table: "StockReceiptItems",
                column: "MeasureUnitId",
                principalTable: "MeasureUnits",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // Cascade again: deleting an end-of-day row deletes its transactions.
            migrationBuilder.AddForeignKey(
                name: "FK_StockTransactions_EndOfDays_EndOfDayId",
                table: "StockTransactions",
                column: "EndOfDayId",
                principalTable: "EndOfDays",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_StockTransactions_MeasureUnits_BaseMeasureUnitId",
                table: "StockTransactions",
                column: "BaseMeasureUnitId",
                principalTable: "MeasureUnits",
                principalColumn: "Id");

            // Re-added without an onDelete argument, unlike the Restrict rule Up set on this key.
            migrationBuilder.AddForeignKey(
                name: "FK_StockTransactions_MeasureUnits_MeasureUnitId",
                table: "StockTransactions",
                column: "MeasureUnitId",
                principalTable: "MeasureUnits",
                principalColumn: "Id");
        }
    }
}
