/*
 * Converts a restaurant database so that products and materials carry one required stock measure
 * unit of their own, instead of recipe items and stock transactions each carrying a unit. Up first
 * copies existing units into Products.StockMeasureUnitId and Materials.StockMeasureUnitId with raw
 * SQL. It does this while the source columns still exist, then drops those columns and makes the
 * stock unit columns non-null. Constraints and indexes touching the changed columns are dropped
 * before the schema changes and re-created afterwards. Down restores the old shape, but removed
 * values come back only as column defaults.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Bellavex.Restaurant.Data.Migrations
{
    public partial class RemoveMeasureUnit_From_ServingRecipe_And_FeatureRecipe_Items : Migration
    {
        /// <summary>
        /// Step order matters: backfill, then foreign keys, indexes and columns are dropped, then
        /// renames and nullability changes, and finally foreign keys are re-created.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Sets StockMeasureUnitId on every product row, not only on null ones, from the
            // product's default serving. The LEFT JOIN keeps products with no default serving;
            // their joined unit is null, so they get 1. Example: a default serving with
            // MeasureUnitId 4 gives 4, and no default serving gives 1. After this no product has a
            // null stock unit.
            migrationBuilder.Sql(@"
                                    UPDATE P SET StockMeasureUnitId = CASE WHEN S.MeasureUnitId IS NULL THEN 1 ELSE S.MeasureUnitId END
                                    FROM Products P 
                                    LEFT JOIN  Servings S ON S.ProductId = P.Id AND S.[Default] = 1");


            // Takes each material's unit from serving recipe items and feature serving recipe
            // items combined. UNION removes duplicate (MaterialId, MeasureUnitId) pairs, so a
            // material used with unit 3 in both tables joins one row holding 3. A material in no
            // recipe item gets 1. This must run before the MeasureUnitId columns of both item
            // tables are dropped below.
            migrationBuilder.Sql(@"
                                    UPDATE M SET StockMeasureUnitId = CASE WHEN R.MeasureUnitId IS NULL THEN 1 ELSE R.MeasureUnitId END
                                    FROM Materials M
                                    LEFT JOIN
                                    (
	                                    SELECT MaterialId, MeasureUnitId FROM ServingRecipeItems
	                                    UNION
	                                    SELECT MaterialId, MeasureUnitId FROM FeatureServingRecipeItems
                                    ) R ON R.MaterialId = M.Id");

            // This constraint references a column that is dropped further down, so it has to go
            // first. Unlike some of the others, it is not re-created in Up.
            migrationBuilder.DropForeignKey(
                name: "FK_FeatureServingRecipeItems_MeasureUnits_MeasureUnitId",
                table: "FeatureServingRecipeItems");

            // The stock unit constraints on Materials and Products are dropped so their columns
            // can become non-null, and are added back afterwards with Restrict.
            migrationBuilder.DropForeignKey(
                name: "FK_Materials_MeasureUnits_StockMeasureUnitId",
                table: "Materials");

            // Dropped and re-created with Restrict; Down restores it with Cascade.
            migrationBuilder.DropForeignKey(
                name: "FK_Materials_Organizations_OrganizationId",
                table: "Materials");

            migrationBuilder.DropForeignKey(
                name: "FK_Products_MeasureUnits_StockMeasureUnitId",
                table: "Products");

            migrationBuilder.DropForeignKey(
                name: "FK_ServingRecipeItems_MeasureUnits_MeasureUnitId",
                table: "ServingRecipeItems");

            // Removed so Servings.MeasureUnitId can become nullable, then re-added with NoAction.
            migrationBuilder.DropForeignKey(
                name: "FK_Servings_MeasureUnits_MeasureUnitId",
                table: "Servings");

            migrationBuilder.DropForeignKey(
                name: "FK_StockTransactions_MeasureUnits_MeasureUnitId",
                table: "StockTransactions");

            // These indexes cover MeasureUnitId columns that are dropped below, so they are
            // removed before the columns.
            migrationBuilder.DropIndex(
                name: "IX_StockTransactions_MeasureUnitId",
                table: "StockTransactions");

            migrationBuilder.DropIndex(
                name: "IX_ServingRecipeItems_MeasureUnitId",
                table: "ServingRecipeItems");

            migrationBuilder.DropIndex(
                name: "IX_FeatureServingRecipeItems_MeasureUnitId",
                table: "FeatureServingRecipeItems");

            migrationBuilder.DropColumn(
                name: "MeasureUnitId",
                table: "StockTransactions");

            // QuantityOriginal is discarded in both stock tables; Down brings the columns back
            // filled with 0, not the old values.
            migrationBuilder.DropColumn(
                name: "QuantityOriginal",
                table: "StockTransactions");

            migrationBuilder.DropColumn(
                name: "QuantityOriginal",
                table: "StockReceiptItems");

            migrationBuilder.DropColumn(
                name: "MeasureUnitId",
                table: "ServingRecipeItems");

            migrationBuilder.DropColumn(
                name: "MeasureUnitId",
                table: "FeatureServingRecipeItems");

            // A rename keeps the stored values, so existing multiplier values become the
            // QuantityReceipt values.
            migrationBuilder.RenameColumn(
                name: "StockMeasureUnitMultiplier",
                table: "StockTransactions",
                newName: "QuantityReceipt");

            // Servings may now have no unit. This runs after its foreign key was dropped above.
            migrationBuilder.AlterColumn<int>(
                name: "MeasureUnitId",
                table: "Servings",
                type: "int",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "int");

            // The defaultValue 0 cannot land on any row here, because the first SQL statement gave
            // every product a non-null unit.
            migrationBuilder.AlterColumn<int>(
                name: "StockMeasureUnitId",
                table: "Products",
                type: "int",
                nullable: false,
                defaultValue: 0,
                oldClrType: typeof(int),
                oldType: "int",
                oldNullable: true);

            // Likewise safe from the 0 default: the second SQL statement filled StockMeasureUnitId
            // for every material.
            migrationBuilder.AlterColumn<int>(
                name: "StockMeasureUnitId",
                table: "Materials",
                type: "int",
                nullable: false,
                defaultValue: 0,
                oldClrType: typeof(int),
                oldType: "int",
                oldNullable: true);

            // These foreign keys are re-created only after the columns reach their final type and
            // nullability.
            migrationBuilder.AddForeignKey(
                name: "FK_Materials_MeasureUnits_StockMeasureUnitId",
                table: "Materials",
                column: "StockMeasureUnitId",
                principalTable: "MeasureUnits",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Materials_Organizations_OrganizationId",
                table: "Materials",
                column: "OrganizationId",
                principalTable: "Organizations",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Products_MeasureUnits_StockMeasureUnitId",
                table: "Products",
                column: "StockMeasureUnitId",
                principalTable: "MeasureUnits",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Servings_MeasureUnits_MeasureUnitId",
                table: "Servings",
                column: "MeasureUnitId",
                principalTable: "MeasureUnits",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }

        /// <summary>
        /// Down is run in reverse order to Up: it drops the re-created constraints, restores
        /// columns and indexes, and then re-adds the original foreign keys with their original
        /// delete actions.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // These four constraints are dropped first so the columns they reference can be
            // renamed or have their nullability changed.
            migrationBuilder.DropForeignKey(
                name: "FK_Materials_MeasureUnits_StockMeasureUnitId",
                table: "Materials");

            migrationBuilder.DropForeignKey(
                name: "FK_Materials_Organizations_OrganizationId",
                table: "Materials");

            migrationBuilder.DropForeignKey(
                name: "FK_Products_MeasureUnits_StockMeasureUnitId",
                table: "Products");

            migrationBuilder.DropForeignKey(
                name: "FK_Servings_MeasureUnits_MeasureUnitId",
                table: "Servings");

            // Renaming back restores the multiplier column with its current values intact.
            migrationBuilder.RenameColumn(
                name: "QuantityReceipt",
                table: "StockTransactions",
                newName: "StockMeasureUnitMultiplier");

            // The restored unit and quantity columns are non-null with defaults, so existing rows
            // get 0 rather than the values removed by Up.
            migrationBuilder.AddColumn<int>(
                name: "MeasureUnitId",
                table: "StockTransactions",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<decimal>(
                name: "QuantityOriginal",
                table: "StockTransactions",
                type: "decimal(18,6)",
                precision: 18,
                scale: 6,
                nullable: false,
                defaultValue: 0.000000m);

            migrationBuilder.AddColumn<decimal>(
                name: "QuantityOriginal",
                table: "StockReceiptItems",
                type: "decimal(18,6)",
                precision: 18,
                scale: 6,
                nullable: false,
                defaultValue: 0.000000m);

            // Making the column non-null turns any serving without a unit into 0, the given
            // default.
            migrationBuilder.AlterColumn<int>(
                name: "MeasureUnitId",
                table: "Servings",
                type: "int",
                nullable: false,
                defaultValue: 0,
                oldClrType: typeof(int),
                oldType: "int",
                oldNullable: true);

            // The recipe item units removed by Up are not rebuilt from Materials; every existing
            // item gets 0.
            migrationBuilder.AddColumn<int>(
                name: "MeasureUnitId",
                table: "ServingRecipeItems",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Stock units become optional again, but the values copied in by Up stay in place.
            migrationBuilder.AlterColumn<int>(
                name: "StockMeasureUnitId",
                table: "Products",
                type: "int",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "int");

            migrationBuilder.AlterColumn<int>(
                name: "StockMeasureUnitId",
                table: "Materials",
                type: "int",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "int");

            migrationBuilder.AddColumn<int>(
                name: "MeasureUnitId",
                table: "FeatureServingRecipeItems",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Indexes on the restored columns are created before their foreign keys are re-added.
            migrationBuilder.CreateIndex(
                name: "IX_StockTransactions_MeasureUnitId",
                table: "StockTransactions",
                column: "MeasureUnitId");

            migrationBuilder.CreateIndex(
                name: "IX_ServingRecipeItems_MeasureUnitId",
                table: "ServingRecipeItems",
                column: "MeasureUnitId");

            migrationBuilder.CreateIndex(
                name: "IX_FeatureServingRecipeItems_MeasureUnitId",
                table: "FeatureServingRecipeItems",
                column: "MeasureUnitId");

            // The two recipe item constraints are restored with Cascade, so deleting a measure
            // unit also deletes items that use it.
            migrationBuilder.AddForeignKey(
                name: "FK_FeatureServingRecipeItems_MeasureUnits_MeasureUnitId",
                table: "FeatureServingRecipeItems",
                column: "MeasureUnitId",
                principalTable: "MeasureUnits",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Materials_MeasureUnits_StockMeasureUnitId",
                table: "Materials",
                column: "StockMeasureUnitId",
                principalTable: "MeasureUnits",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            // Returns to Cascade, so deleting an organization again removes its materials.
            migrationBuilder.AddForeignKey(
                name: "FK_Materials_Organizations_OrganizationId",
                table: "Materials",
                column: "OrganizationId",
                principalTable: "Organizations",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Products_MeasureUnits_StockMeasureUnitId",
                table: "Products",
                column: "StockMeasureUnitId",
                principalTable: "MeasureUnits",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_ServingRecipeItems_MeasureUnits_MeasureUnitId",
                table: "ServingRecipeItems",
                column: "MeasureUnitId",
                principalTable: "MeasureUnits",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // Servings and StockTransactions unit constraints return to Restrict, which blocks
            // deleting a measure unit still in use.
            migrationBuilder.AddForeignKey(
                name: "FK_Servings_MeasureUnits_MeasureUnitId",
                table: "Servings",
                column: "MeasureUnitId",
                principalTable: "MeasureUnits",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_StockTransactions_MeasureUnits_MeasureUnitId",
                table: "StockTransactions",
                column: "MeasureUnitId",
                principalTable: "MeasureUnits",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
