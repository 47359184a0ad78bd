#nullable disable

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Bellavex.Restaurant.Data;

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220409162015_version-V1.0.0.7-5")]
    public partial class versionV10075 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_ProductServings_Organizations_OrganizationId",
                table: "ProductServings");

            migrationBuilder.DropTable(
                name: "OrganizationServings");

            migrationBuilder.DropTable(
                name: "OrganizationServingTypes");

            migrationBuilder.DropPrimaryKey(
                name: "PK_ProductServings",
                table: "ProductServings");

            migrationBuilder.DropIndex(
                name: "IX_ProductServings_OrganizationId",
                table: "ProductServings");

            migrationBuilder.DropColumn(
                name: "OrganizationId",
                table: "ProductServings");

            migrationBuilder.AddColumn<int>(
                name: "OrganizationId",
                table: "ServingTypes",
                type: "int",
                nullable: false,
                defaultValue: 1);

            migrationBuilder.AddColumn<int>(
                name: "OrganizationId",
                table: "Servings",
                type: "int",
                nullable: false,
                defaultValue: 1);

            migrationBuilder.AddPrimaryKey(
                name: "PK_ProductServings",
                table: "ProductServings",
                columns: new[] { "ProductId", "ServingId" });

            migrationBuilder.CreateIndex(
                name: "IX_ServingTypes_Deleted",
                table: "ServingTypes",
                column: "Deleted");

            migrationBuilder.CreateIndex(
                name: "IX_ServingTypes_OrganizationId",
                table: "ServingTypes",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_Servings_Deleted",
                table: "Servings",
                column: "Deleted");

            migrationBuilder.CreateIndex(
                name: "IX_Servings_OrganizationId",
                table: "Servings",
                column: "OrganizationId");

            migrationBuilder.AddForeignKey(
                name: "FK_Servings_Organizations_OrganizationId",
                table: "Servings",
                column: "OrganizationId",
                principalTable: "Organizations",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_ServingTypes_Organizations_OrganizationId",
                table: "ServingTypes",
                column: "OrganizationId",
                principalTable: "Organizations",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Servings_Organizations_OrganizationId",
                table: "Servings");

            migrationBuilder.DropForeignKey(
                name: "FK_ServingTypes_Organizations_OrganizationId",
                table: "ServingTypes");

            migrationBuilder.DropIndex(
                name: "IX_ServingTypes_Deleted",
                table: "ServingTypes");

            migrationBuilder.DropIndex(
                name: "IX_ServingTypes_OrganizationId",
                table: "ServingTypes");

            migrationBuilder.DropIndex(
                name: "IX_Servings_Deleted",
                table: "Servings");

            migrationBuilder.DropIndex(
                name: "IX_Servings_OrganizationId",
                table: "Servings");

            migrationBuilder.DropPrimaryKey(
                name: "PK_ProductServings",
                table: "ProductServings");

            migrationBuilder.DropColumn(
                name: "OrganizationId",
                table: "ServingTypes");

            migrationBuilder.DropColumn(
                name: "OrganizationId",
                table: "Servings");

            migrationBuilder.AddColumn<int>(
                name: "OrganizationId",
                table: "ProductServings",
                type: "int",
                nullable: false,
                defaultValue: 1);

            migrationBuilder.AddPrimaryKey(
                name: "PK_ProductServings",
                table: "ProductServings",
                columns: new[] { "ProductId", "OrganizationId", "ServingId" });

            migrationBuilder.CreateTable(
                name: "OrganizationServings",
                columns: table => new
                {
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    ServingId = table.Column<int>(type: "int", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    HasActive = table.Column<bool>(type: "bit", nullable: false),
                    IsActive = table.Column<bool>(type: "bit", nullable: true)
                });

            migrationBuilder.CreateTable(
                name: "OrganizationServingTypes",
                columns: table => new
                {
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    ServingTypeId = table.Column<int>(type: "int", nullable: false),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    HasActive = table.Column<bool>(type: "bit", nullable: false),
                    IsActive = table.Column<bool>(type: "bit", nullable: true)
                });

            migrationBuilder.CreateIndex(
                name: "IX_ProductServings_OrganizationId",
                table: "ProductServings",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_OrganizationServings_OrganizationId",
                table: "OrganizationServings",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_OrganizationServingTypes_OrganizationId",
                table: "OrganizationServingTypes",
                column: "OrganizationId");

            migrationBuilder.AddForeignKey(
                name: "FK_ProductServings_Organizations_OrganizationId",
                table: "ProductServings",
                column: "OrganizationId",
                principalTable: "Organizations",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
