/*
 * Adds a nullable bit column, IsProductTran, to the MaterialTransactions table when applied, and
 * removes it when reverted, so Up and Down undo each other.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microsoft.EntityFrameworkCore;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220421154049_z_MaterialTransaction_IsProductTran")]
    public partial class z_MaterialTransaction_IsProductTran : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, existing rows get NULL and no default value is
            // needed.
            migrationBuilder.AddColumn<bool>(
                name: "IsProductTran",
                table: "MaterialTransactions",
                type: "bit",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any values stored in the column are lost.
            migrationBuilder.DropColumn(
                name: "IsProductTran",
                table: "MaterialTransactions");
        }
    }
}
