/*
 * Schema migration that adds a nullable edit timestamp to the Tables and Orders tables in Up, and
 * removes both columns again in Down so the migration can be rolled back.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220512091540_AddOrderEditDate_To_Order_And_Table")]
    public partial class AddOrderEditDate_To_Order_And_Table : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in Tables get null here and no default value is needed.
            migrationBuilder.AddColumn<DateTime>(
                name: "LastOrderEditDate",
                table: "Tables",
                type: "datetime2",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "EditDate",
                table: "Orders",
                type: "datetime2",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any edit times stored in it since Up ran.
            migrationBuilder.DropColumn(
                name: "LastOrderEditDate",
                table: "Tables");

            migrationBuilder.DropColumn(
                name: "EditDate",
                table: "Orders");
        }
    }
}
