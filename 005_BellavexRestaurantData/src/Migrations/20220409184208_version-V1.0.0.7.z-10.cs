/*
 * Changes the link between organizations and general reports from a many-to-many join table to a
 * required OrganizationId column on the report table, and Down restores the join table's schema.
 * EF Core runs Up when migrating forward and Down when rolling back, in the order written. No
 * links are copied between the join table and the column in either direction.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220409184208_version-V1.0.0.7.z-10")]
    public partial class versionV1007z10 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the join table first discards every existing organization-report link and
            // its flags.
            migrationBuilder.DropTable(
                name: "OrganizationStimulsoftGeneralReport");

            // The default of 1 fills existing report rows, so an Organizations row with Id 1 must
            // exist or the foreign key added below fails.
            migrationBuilder.AddColumn<int>(
                name: "OrganizationId",
                table: "StimulsoftGeneralReports",
                type: "int",
                nullable: false,
                defaultValue: 1);

            migrationBuilder.CreateIndex(
                name: "IX_StimulsoftGeneralReports_OrganizationId",
                table: "StimulsoftGeneralReports",
                column: "OrganizationId");

            // Cascade means deleting an organization also deletes its reports.
            migrationBuilder.AddForeignKey(
                name: "FK_StimulsoftGeneralReports_Organizations_OrganizationId",
                table: "StimulsoftGeneralReports",
                column: "OrganizationId",
                principalTable: "Organizations",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key is dropped before the index and column it depends on.
            migrationBuilder.DropForeignKey(
                name: "FK_StimulsoftGeneralReports_Organizations_OrganizationId",
                table: "StimulsoftGeneralReports");

            migrationBuilder.DropIndex(
                name: "IX_StimulsoftGeneralReports_OrganizationId",
                table: "StimulsoftGeneralReports");

            migrationBuilder.DropColumn(
                name: "OrganizationId",
                table: "StimulsoftGeneralReports");

            // The join table comes back empty, so links assigned through OrganizationId are lost
            // on rollback.
            migrationBuilder.CreateTable(
                name: "OrganizationStimulsoftGeneralReport",
                columns: table => new
                {
                    OrganizationsId = table.Column<int>(type: "int", nullable: false),
                    StimulsoftGeneralReportId = table.Column<int>(type: "int", nullable: false),
                    Удален = table.Column<bool>(type: "bit", nullable: false),
                    ВыводнаПечать = table.Column<bool>(type: "bit", nullable: false),
                    ПоУмолчанию = table.Column<bool>(type: "bit", nullable: true)
                },
                constraints: table =>
                {
                    // The composite key allows each organization-report pair only once.
                    table.PrimaryKey("PK_OrganizationStimulsoftGeneralReport", x => new { x.OrganizationsId, x.StimulsoftGeneralReportId });
                    table.ForeignKey(
                        name: "FK_OrganizationStimulsoftGeneralReport_Organizations_OrganizationsId",
                        column: x => x.OrganizationsId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_OrganizationStimulsoftGeneralReport_StimulsoftGeneralReports_StimulsoftGeneralReportId",
                        column: x => x.StimulsoftGeneralReportId,
                        principalTable: "StimulsoftGeneralReports",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // This index is needed because the primary key leads with OrganizationsId, so it does
            // not serve lookups by report alone.
            migrationBuilder.CreateIndex(
                name: "IX_OrganizationStimulsoftGeneralReport_StimulsoftGeneralReportId",
                table: "OrganizationStimulsoftGeneralReport",
                column: "StimulsoftGeneralReportId");
        }
    }
}
