/*
 * Entity Framework Core migration that adds a nullable integer ClonedFromId column to the
 * PelvetroReports table and removes it again on rollback.
 */
#nullable disable
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220518151405_PelvetroReport_ClonedFromId")]
    public partial class PelvetroReport_ClonedFromId : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows stay valid without needing a value.
            migrationBuilder.AddColumn<int>(
                name: "ClonedFromId",
                table: "PelvetroReports",
                type: "int",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any values stored in it.
            migrationBuilder.DropColumn(
                name: "ClonedFromId",
                table: "PelvetroReports");
        }
    }
}
