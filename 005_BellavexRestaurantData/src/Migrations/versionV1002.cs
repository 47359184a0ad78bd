/*
 * Entity Framework Core migration that adds two non-nullable boolean columns to the
 * PelvetroCashierConfigs table in Up and removes them again in Down.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220311133347_version-V1.0.0.2")]
    public partial class versionV1002 : Migration
    {
        /// <summary>
        /// Rows already in the table receive false for both new columns, because a non-nullable
        /// column needs a value for existing rows.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<bool>(
                name: "KioskModeEnabled",
                table: "PelvetroCashierConfigs",
                type: "bit",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "SendOrderLogout",
                table: "PelvetroCashierConfigs",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }

        /// <summary>
        /// Reverses Up by dropping both columns, which discards their stored values, so rolling
        /// back and reapplying leaves every row at false.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "KioskModeEnabled",
                table: "PelvetroCashierConfigs");

            migrationBuilder.DropColumn(
                name: "SendOrderLogout",
                table: "PelvetroCashierConfigs");
        }
    }
}
