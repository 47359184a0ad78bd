/*
 * Adds two nullable varbinary(max) columns, RawClients and RawLic, to the ApplicationLicences
 * table in Up, and Down drops the same two columns to reverse it.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220512111209_ApplicationLicences_Lic")]
    public partial class ApplicationLicences_Lic : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in the table simply get NULL and no default value is
            // needed.
            migrationBuilder.AddColumn<byte[]>(
                name: "RawClients",
                table: "ApplicationLicences",
                type: "varbinary(max)",
                nullable: true);

            migrationBuilder.AddColumn<byte[]>(
                name: "RawLic",
                table: "ApplicationLicences",
                type: "varbinary(max)",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns also discards whatever binary data rows hold in them.
            migrationBuilder.DropColumn(
                name: "RawClients",
                table: "ApplicationLicences");

            migrationBuilder.DropColumn(
                name: "RawLic",
                table: "ApplicationLicences");
        }
    }
}
