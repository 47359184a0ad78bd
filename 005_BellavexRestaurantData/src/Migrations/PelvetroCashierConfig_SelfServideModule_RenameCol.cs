using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Bellavex.Restaurant.Utils;

using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Data.Migrations
{
    public partial class PelvetroCashierConfig_SelfServideModule_RenameCol : Migration
    {
        /// <summary>
        /// Renames the column in place with sp_rename, so the existing flag values stay in the
        /// PelvetroCashierConfigs table; a drop-and-add would lose them.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.RenameColumn("IsSelfServideModuleActive", "PelvetroCashierConfigs", "IsSelfServiceModuleActive");
        }

        /// <summary>
        /// Down must be the exact inverse of Up, restoring the misspelled name so the previous
        /// model still maps.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.RenameColumn("IsSelfServiceModuleActive", "PelvetroCashierConfigs", "IsSelfServideModuleActive");
        }
    }
}
