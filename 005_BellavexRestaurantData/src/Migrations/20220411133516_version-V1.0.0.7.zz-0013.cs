/*
 * Adds two non-nullable bit columns to each of two configuration tables when the migration is
 * applied, and drops the same four columns when it is rolled back. EF Core calls Up or Down. Down
 * removes exactly the columns Up creates.
 */
namespace Bellavex.Restaurant.Data.Migrations
{
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;

    [DbContext(typeof(PrisarelContext))]
    [Migration("20220411133516_version-V1.0.0.7.zz-0013")]
    public partial class versionV1007zz0013 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The columns are non-nullable, so every existing row is filled with the default true
            // when the column is added.
            migrationBuilder.AddColumn<bool>(
                name: "IsCancelNoteMandatoryForOrder",
                table: "PelvetroWaiterConfigs",
                type: "bit",
                nullable: false,
                defaultValue: true);

            migrationBuilder.AddColumn<bool>(
                name: "IsCancelNoteMandatoryForOrderProduct",
                table: "PelvetroWaiterConfigs",
                type: "bit",
                nullable: false,
                defaultValue: true);

            // This repeats the same pair of columns and defaults on the second table, so both
            // tables hold matching flags.
            migrationBuilder.AddColumn<bool>(
                name: "IsCancelNoteMandatoryForOrder",
                table: "PelvetroCashierConfigs",
                type: "bit",
                nullable: false,
                defaultValue: true);

            migrationBuilder.AddColumn<bool>(
                name: "IsCancelNoteMandatoryForOrderProduct",
                table: "PelvetroCashierConfigs",
                type: "bit",
                nullable: false,
                defaultValue: true);
        }

        /// <summary>
        /// Dropping the columns discards any stored values. Reapplying Up afterwards resets every
        /// row to true.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "IsCancelNoteMandatoryForOrder",
                table: "PelvetroWaiterConfigs");

            migrationBuilder.DropColumn(
                name: "IsCancelNoteMandatoryForOrderProduct",
                table: "PelvetroWaiterConfigs");

            migrationBuilder.DropColumn(
                name: "IsCancelNoteMandatoryForOrder",
                table: "PelvetroCashierConfigs");

            migrationBuilder.DropColumn(
                name: "IsCancelNoteMandatoryForOrderProduct",
                table: "PelvetroCashierConfigs");
        }
    }
}
