/*
 * Creates the four tables of PrisarelContext on SQL Server when applied, and drops them when
 * reverted. Each table gets a composite primary key on Id and OrganizationId, and no Id column is
 * marked as an identity, so rows are stored with the Id they carry, such as the id the API gave.
 * No foreign key or index ties the line tables to EndOfDays; EndOfDayId is a plain int. Money and
 * quantity columns are decimal(18,6), matching the HasPrecision calls in the model.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace PrisaRel.Data.Migrations
{
    /// <inheritdoc />
    public partial class Baseline : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Open and IsProcessed are non-null bits, so every inserted day must state both; the
            // two notes are the only nullable columns.
            migrationBuilder.CreateTable(
                name: "EndOfDays",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    StartDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    EndDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    StartDateNote = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    EndDateNote = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Open = table.Column<bool>(type: "bit", nullable: false),
                    IsProcessed = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    // The key pair lets day 5 of organization 1 and day 5 of organization 2
                    // coexist, while a second day 5 for organization 1 fails with a key violation.
                    table.PrimaryKey("PK_EndOfDays", x => new { x.Id, x.OrganizationId });
                });

            // MaterialId, the material's name and key, ItemCount and IsProductTran are nullable,
            // so a row may have no material id, while ProductId, ServingId and MeasureUnitId are
            // required.
            migrationBuilder.CreateTable(
                name: "MaterialTransactions",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    ProductId = table.Column<int>(type: "int", nullable: false),
                    ProductName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ProductErpIntegrationKey = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    MaterialId = table.Column<int>(type: "int", nullable: true),
                    MaterialName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    MaterialErpIntegrationKey = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ServingId = table.Column<int>(type: "int", nullable: false),
                    ServingTypeName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    TotalQuantity = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    EndOfDayId = table.Column<int>(type: "int", nullable: false),
                    MeasureUnitId = table.Column<int>(type: "int", nullable: false),
                    MeasureUnitName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    MeasureUnitErpIntegrationKey = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ItemCount = table.Column<int>(type: "int", nullable: true),
                    IsProductTran = table.Column<bool>(type: "bit", nullable: true)
                },
                constraints: table =>
                {
                    // EndOfDayId is not part of the key and no foreign key is declared; since a
                    // day's Id alone is not unique, finding a line's day takes both EndOfDayId and
                    // OrganizationId.
                    table.PrimaryKey("PK_MaterialTransactions", x => new { x.Id, x.OrganizationId });
                });

            // PaymentMethodId and PaymentSourceId are required while PaymentToolId and
            // PaymentTypeId are nullable, so every payment row names a method and a source.
            migrationBuilder.CreateTable(
                name: "PaymentTransactions",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    PaymentMethodId = table.Column<int>(type: "int", nullable: false),
                    PaymentMethodName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PaymentMethodErpIntegrationKey = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PaymentToolId = table.Column<int>(type: "int", nullable: true),
                    PaymentToolName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PaymentToolErpIntegrationKey = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PaymentSourceId = table.Column<int>(type: "int", nullable: false),
                    PaymentSourceName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    EndOfDayId = table.Column<int>(type: "int", nullable: false),
                    TotalPrice = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    PaymentTypeId = table.Column<int>(type: "int", nullable: true),
                    PaymentTypeName = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    // Keyed like the other tables, so inserting a payment row whose Id was already
                    // stored for that organization fails instead of adding a duplicate.
                    table.PrimaryKey("PK_PaymentTransactions", x => new { x.Id, x.OrganizationId });
                });

            // ProductCount is an int and the three price columns are decimal(18,6): a value such
            // as 123.4567891 is kept as 123.456789.
            migrationBuilder.CreateTable(
                name: "SalesTransactions",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    OrganizationId = table.Column<int>(type: "int", nullable: false),
                    ProductId = table.Column<int>(type: "int", nullable: false),
                    ProductName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ProductErpIntegrationKey = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ServingId = table.Column<int>(type: "int", nullable: false),
                    ServingTypeName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ProductCount = table.Column<int>(type: "int", nullable: false),
                    TotalProductPrice = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    TotalFeaturePrice = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    TotalPrice = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    EndOfDayId = table.Column<int>(type: "int", nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    OrderProductStatusId = table.Column<int>(type: "int", nullable: true),
                    OrderProductStatusName = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    // Same (Id, OrganizationId) key as in PrisarelContext.OnModelCreating; a key
                    // change there needs a matching migration so the model and the tables agree.
                    table.PrimaryKey("PK_SalesTransactions", x => new { x.Id, x.OrganizationId });
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverting drops all four tables with their data; since none references another, the
            // order of the drops does not matter.
            migrationBuilder.DropTable(
                name: "EndOfDays");

            migrationBuilder.DropTable(
                name: "MaterialTransactions");

            migrationBuilder.DropTable(
                name: "PaymentTransactions");

            // Last of the four drops; afterwards none of the context's tables remain.
            migrationBuilder.DropTable(
                name: "SalesTransactions");
        }
    }
}
