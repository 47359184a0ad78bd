/*
 * An Entity Framework Core migration that changes the delete rule of the two foreign keys from
 * TextDatas (to Languages and to Organizations) from cascade to restrict, and adds an index on
 * TextDatas.Deleted. Up drops each key and re-creates it under the same name with Restrict. Down
 * drops the keys and the index and re-creates the keys with Cascade. Each drop must run before the
 * add of the same name.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220409194134_version-V1.0.0.7.z-12")]
    public partial class versionV1007z12 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The delete rule is changed by dropping this constraint and re-adding it below under
            // the same name, so the drop must come first.
            migrationBuilder.DropForeignKey(
                name: "FK_TextDatas_Languages_LanguageId",
                table: "TextDatas");

            migrationBuilder.DropForeignKey(
                name: "FK_TextDatas_Organizations_OrganizationId",
                table: "TextDatas");

            // Indexes the Deleted column; Down removes it by this same name.
            migrationBuilder.CreateIndex(
                name: "IX_TextDatas_Deleted",
                table: "TextDatas",
                column: "Deleted");

            // With Restrict, deleting a Language still referenced by TextDatas rows fails instead
            // of removing those rows.
            migrationBuilder.AddForeignKey(
                name: "FK_TextDatas_Languages_LanguageId",
                table: "TextDatas",
                column: "LanguageId",
                principalTable: "Languages",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_TextDatas_Organizations_OrganizationId",
                table: "TextDatas",
                column: "OrganizationId",
                principalTable: "Organizations",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        /// <summary>
        /// Reverses Up so the schema returns to its state before this migration.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_TextDatas_Languages_LanguageId",
                table: "TextDatas");

            migrationBuilder.DropForeignKey(
                name: "FK_TextDatas_Organizations_OrganizationId",
                table: "TextDatas");

            migrationBuilder.DropIndex(
                name: "IX_TextDatas_Deleted",
                table: "TextDatas");

            // Cascade restored: deleting a Language also deletes its TextDatas rows.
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
    }
}
