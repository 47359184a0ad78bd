/*
 * Entity Framework Core migration that removes the OrganizationId link to Organizations from the
 * ProductFeatureGroups and FeatureGroupFeatures tables, and puts it back on rollback. Up takes
 * each link apart from the outside in: foreign keys first, then indexes, then columns. Down
 * rebuilds the same objects in the reverse order, so each constraint finds its column and index
 * already in place.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Bellavex.Restaurant.Data.Migrations {
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220409173813_version-V1.0.0.7-8")]
    public partial class versionV10078 : Migration {
        /// <summary>
        /// The foreign keys are dropped first because a column cannot be removed while a constraint
        /// still refers to it. The indexes are dropped before their columns for the same kind of
        /// dependency.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder) {
            migrationBuilder.DropForeignKey(
                name: "FK_FeatureGroupFeatures_Organizations_OrganizationId",
                table: "FeatureGroupFeatures");

            migrationBuilder.DropForeignKey(
                name: "FK_ProductFeatureGroups_Organizations_OrganizationId",
                table: "ProductFeatureGroups");

            migrationBuilder.DropIndex(
                name: "IX_ProductFeatureGroups_OrganizationId",
                table: "ProductFeatureGroups");

            migrationBuilder.DropIndex(
                name: "IX_FeatureGroupFeatures_OrganizationId",
                table: "FeatureGroupFeatures");

            // Dropping the columns discards any organization ids stored in existing rows, and a
            // later Down cannot recover them.
            migrationBuilder.DropColumn(
                name: "OrganizationId",
                table: "ProductFeatureGroups");

            migrationBuilder.DropColumn(
                name: "OrganizationId",
                table: "FeatureGroupFeatures");
        }

        protected override void Down(MigrationBuilder migrationBuilder) {
            // The columns come back nullable, so existing rows can take them without a default
            // value. Every row starts with null.
            migrationBuilder.AddColumn<int>(
                name: "OrganizationId",
                table: "ProductFeatureGroups",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "OrganizationId",
                table: "FeatureGroupFeatures",
                type: "int",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_ProductFeatureGroups_OrganizationId",
                table: "ProductFeatureGroups",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_FeatureGroupFeatures_OrganizationId",
                table: "FeatureGroupFeatures",
                column: "OrganizationId");

            // With NoAction, deleting an Organization that these rows still reference is refused,
            // not cascaded or set to null.
            migrationBuilder.AddForeignKey(
                name: "FK_FeatureGroupFeatures_Organizations_OrganizationId",
                table: "FeatureGroupFeatures",
                column: "OrganizationId",
                principalTable: "Organizations",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_ProductFeatureGroups_Organizations_OrganizationId",
                table: "ProductFeatureGroups",
                column: "OrganizationId",
                principalTable: "Organizations",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
