/*
 * An Entity Framework Core migration that adds order-numbering columns and one index. `Up` adds
 * seven columns to Organizations, one to Orders and five to EndOfDays, then indexes EndOfDays on
 * StartDate and DailyNo. `Down` drops the index first and then every column that `Up` added. The
 * "int" and "bit" store types match SQL Server.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220417135817_z_EndOfDay_DailyNo_Order_OrderNo")]
    public partial class z_EndOfDay_DailyNo_Order_OrderNo : Migration
    {
        /// <summary>
        /// Rows that exist when `Up` runs get a value in each non-nullable column from its
        /// `defaultValue`. Those values are written in the same step that adds the column.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // A non-nullable column added to a table with rows needs a default to fill them. Here
            // every existing organization starts at 0.
            migrationBuilder.AddColumn<int>(
                name: "ComeGetMaxOrderNoStart",
                table: "Organizations",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // The default is true, so after the migration this flag reads true for every existing
            // organization, not false. The same holds for the next two flags.
            migrationBuilder.AddColumn<bool>(
                name: "GenerateComeGetOrderNo",
                table: "Organizations",
                type: "bit",
                nullable: false,
                defaultValue: true);

            migrationBuilder.AddColumn<bool>(
                name: "GeneratePacketOrderNo",
                table: "Organizations",
                type: "bit",
                nullable: false,
                defaultValue: true);

            migrationBuilder.AddColumn<bool>(
                name: "GenerateServeOrderNo",
                table: "Organizations",
                type: "bit",
                nullable: false,
                defaultValue: true);

            migrationBuilder.AddColumn<int>(
                name: "MaxOrderNoStart",
                table: "Organizations",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "PacketMaxOrderNoStart",
                table: "Organizations",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "ServeMaxOrderNoStart",
                table: "Organizations",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Every existing order gets 0 here, so values in this column repeat across old rows.
            // No index or uniqueness rule is placed on it.
            migrationBuilder.AddColumn<int>(
                name: "OrderNo",
                table: "Orders",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // This column and the other four EndOfDays columns are nullable with no default.
            // Existing EndOfDays rows therefore hold NULL, and readers must map them to `int?` or
            // handle null.
            migrationBuilder.AddColumn<int>(
                name: "ComeGetMaxOrderNo",
                table: "EndOfDays",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "DailyNo",
                table: "EndOfDays",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "MaxOrderNo",
                table: "EndOfDays",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "PacketMaxOrderNo",
                table: "EndOfDays",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "ServeMaxOrderNo",
                table: "EndOfDays",
                type: "int",
                nullable: true);

            // The index is not unique, so the same StartDate and DailyNo pair may appear more than
            // once. StartDate is the leading column, so the index can also serve queries that
            // filter on StartDate alone.
            migrationBuilder.CreateIndex(
                name: "IX_EndOfDays_StartDate_DailyNo",
                table: "EndOfDays",
                columns: new[] { "StartDate", "DailyNo" });
        }

        /// <summary>
        /// `Down` reverses `Up`. Data stored in the dropped columns is lost and is not restored by
        /// running `Up` again.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The index must go before DailyNo is dropped, because SQL Server refuses to drop a
            // column that an index still references.
            migrationBuilder.DropIndex(
                name: "IX_EndOfDays_StartDate_DailyNo",
                table: "EndOfDays");

            migrationBuilder.DropColumn(
                name: "ComeGetMaxOrderNoStart",
                table: "Organizations");

            migrationBuilder.DropColumn(
                name: "GenerateComeGetOrderNo",
                table: "Organizations");

            migrationBuilder.DropColumn(
                name: "GeneratePacketOrderNo",
                table: "Organizations");

            migrationBuilder.DropColumn(
                name: "GenerateServeOrderNo",
                table: "Organizations");

            migrationBuilder.DropColumn(
                name: "MaxOrderNoStart",
                table: "Organizations");

            migrationBuilder.DropColumn(
                name: "PacketMaxOrderNoStart",
                table: "Organizations");

            migrationBuilder.DropColumn(
                name: "ServeMaxOrderNoStart",
                table: "Organizations");

            // Rolling back removes every order's OrderNo value. A later `Up` refills this column
            // with 0, not with the earlier numbers.
            migrationBuilder.DropColumn(
                name: "OrderNo",
                table: "Orders");

            migrationBuilder.DropColumn(
                name: "ComeGetMaxOrderNo",
                table: "EndOfDays");

            migrationBuilder.DropColumn(
                name: "DailyNo",
                table: "EndOfDays");

            migrationBuilder.DropColumn(
                name: "MaxOrderNo",
                table: "EndOfDays");

            migrationBuilder.DropColumn(
                name: "PacketMaxOrderNo",
                table: "EndOfDays");

            migrationBuilder.DropColumn(
                name: "ServeMaxOrderNo",
                table: "EndOfDays");
        }
    }
}
