/*
 * Entity Framework Core migration that adds a non-null boolean column IsSelfServideModuleActive to
 * PelvetroCashierConfigs, and removes it on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220512063240_PelvetroCashierConfig_IsSelfServiceModuleActive")]
    public partial class PelvetroCashierConfig_IsSelfServiceModuleActive : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows get false, because a non-nullable bit column needs a default value
            // before it can be added to a table that already has rows.
            migrationBuilder.AddColumn<bool>(
                name: "IsSelfServideModuleActive",
                table: "PelvetroCashierConfigs",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any values stored in it. Running Up again recreates the
            // column with false in every row.
            migrationBuilder.DropColumn(
                name: "IsSelfServideModuleActive",
                table: "PelvetroCashierConfigs");
        }
    }
}
