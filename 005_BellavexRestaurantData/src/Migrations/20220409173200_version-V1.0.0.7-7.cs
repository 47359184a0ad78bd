/*
 * Reshapes the FeatureGroupFeatures table so that OrganizationId becomes an optional column
 * outside the primary key, and Down restores it as a required key column. Each direction drops the
 * foreign key and primary key first, changes the column, then re-adds both.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Bellavex.Restaurant.Data;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220409173200_version-V1.0.0.7-7")]
    public partial class versionV10077 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropped before the column change because this foreign key is built on
            // OrganizationId.
            migrationBuilder.DropForeignKey(
                name: "FK_FeatureGroupFeatures_Organizations_OrganizationId",
                table: "FeatureGroupFeatures");

            // A column in a primary key cannot be nullable, so the key must go before the ALTER
            // that follows.
            migrationBuilder.DropPrimaryKey(
                name: "PK_FeatureGroupFeatures",
                table: "FeatureGroupFeatures");

            migrationBuilder.AlterColumn<int>(
                name: "OrganizationId",
                table: "FeatureGroupFeatures",
                type: "int",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "int");

            // Without OrganizationId, each FeatureId and FeatureGroupId pair may appear only once,
            // whatever the organization.
            migrationBuilder.AddPrimaryKey(
                name: "PK_FeatureGroupFeatures",
                table: "FeatureGroupFeatures",
                columns: new[] { "FeatureId", "FeatureGroupId" });

            // NoAction leaves the database to reject deleting an Organization that rows still
            // reference.
            migrationBuilder.AddForeignKey(
                name: "FK_FeatureGroupFeatures_Organizations_OrganizationId",
                table: "FeatureGroupFeatures",
                column: "OrganizationId",
                principalTable: "Organizations",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }

        /// <summary>
        /// Reverses Up using the same order: drop constraints, alter the column, then re-add them.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_FeatureGroupFeatures_Organizations_OrganizationId",
                table: "FeatureGroupFeatures");

            migrationBuilder.DropPrimaryKey(
                name: "PK_FeatureGroupFeatures",
                table: "FeatureGroupFeatures");

            // The column becomes required again, with 1 as its default value.
            migrationBuilder.AlterColumn<int>(
                name: "OrganizationId",
                table: "FeatureGroupFeatures",
                type: "int",
                nullable: false,
                defaultValue: 1,
                oldClrType: typeof(int),
                oldType: "int",
                oldNullable: true);

            // Widening the key back to three columns cannot create duplicates, since Up already
            // kept each FeatureId and FeatureGroupId pair unique.
            migrationBuilder.AddPrimaryKey(
                name: "PK_FeatureGroupFeatures",
                table: "FeatureGroupFeatures",
                columns: new[] { "FeatureId", "OrganizationId", "FeatureGroupId" });

            migrationBuilder.AddForeignKey(
                name: "FK_FeatureGroupFeatures_Organizations_OrganizationId",
                table: "FeatureGroupFeatures",
                column: "OrganizationId",
                principalTable: "Organizations",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
