/*
 * Adds a join table that links rows of Organizations to rows of StimulsoftGeneralReports in a
 * many-to-many relation, as an EF Core migration tied to PrisarelContext by its attributes.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220409184208_version-V1.0.0.7.z-10")]
    public partial class versionV1007z10 : Migration
    {
        /// <summary>
        /// Runs when the migration is applied and only creates the join table with its keys.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                "OrganizationStimulsoftGeneralReport",

                table => new
                {
                    OrganizationId = table.Column<long>(type: "bigint", nullable: false),
                    StimulsoftGeneralReportId = table.Column<long>(type: "bigint", nullable: false)
                },

                constraints: table =>
                {
                    // The composite key lets each organization-report pair appear once, so
                    // inserting the same pair twice fails.
                    table.PrimaryKey("PK_OrganizationStimulsoftGeneralReport", x => new {x.OrganizationId, x.StimulsoftGeneralReportId});
                    // Restrict blocks deleting an organization while any row here still references
                    // it.
                    table.ForeignKey(
                        "FK_OrganizationStimulsoftGeneralReport_Organizations_OrganizationId",
                        x => x.OrganizationId,
                        "Organizations",
                        "Id",
                        onDelete: ReferentialAction.Restrict);
                    // Deleting a report is blocked the same way while any organization link to it
                    // remains.
                    table.ForeignKey(
                        "FK_OrganizationStimulsoftGeneralReport_StimulsoftGeneralReports_StimulsoftGeneralReportId",
                        x => x.StimulsoftGeneralReportId,
                        "StimulsoftGeneralReports",
                        "Id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
