using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Bellavex.Restaurant.Data;

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220409193707_version-V1.0.0.7.z-11")]

    public partial class versionV1007z11 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<int>(
                name: "OrganizationId",
                table: "TextDatas",
                type: "int",
                nullable: false,
                defaultValue: 1);

            migrationBuilder.CreateIndex(
                name: "IX_TextDatas_LanguageId",
                table: "TextDatas",
                column: "LanguageId");

            migrationBuilder.CreateIndex(
                name: "IX_TextDatas_OrganizationId",
                table: "TextDatas",
                column: "OrganizationId");

            migrationBuilder.AddForeignKey(
                name: "FK_TextDatas_Languages_LanguageId",
                table: "TextDatas",
                column: "LanguageId",
                principalTable: "Languages",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_TextDatas_Organizations_OrganizationId",
                table: "TextDatas",
                column: "OrganizationId",
                principalTable: "Organizations",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_TextDatas_Languages_LanguageId",
                table: "TextDatas");

            migrationBuilder.DropForeignKey(
                name: "FK_TextDatas_Organizations_OrganizationId",
                table: "TextDatas");

            migrationBuilder.DropIndex(
                name: "IX_TextDatas_LanguageId",
                table: "TextDatas");

            migrationBuilder.DropIndex(
                name: "IX_TextDatas_OrganizationId",
                table: "TextDatas");

            migrationBuilder.DropColumn(
                name: "OrganizationId",
                table: "TextDatas");
        }
    }
}
