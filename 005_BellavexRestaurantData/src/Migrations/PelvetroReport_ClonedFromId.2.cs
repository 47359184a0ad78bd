using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage;
using Bellavex.Restaurant.Data;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220518151405_PelvetroReport_ClonedFromId")]
    public partial class PelvetroReport_ClonedFromId : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable so rows already in PelvetroReports need no value and get NULL; only reports
            // created as copies carry the source report's id, stored as a SQL Server
            // uniqueidentifier.
            migrationBuilder.AddColumn<Guid?>(
                name: "ClonedFromId",
                table: "PelvetroReports",
                type: "uniqueidentifier",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every recorded clone source, so re-applying Up restores
            // the column but not its data.
            migrationBuilder.DropColumn(
                name: "ClonedFromId",
                table: "PelvetroReports");
        }
    }
}
