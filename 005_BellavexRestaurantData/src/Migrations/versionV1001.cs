using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220310124711_version-V1.0.0.1")]
    /// <summary>
    /// Represents a versionV1001.
    /// </summary>
    public partial class versionV1001 : Migration
    {
        /// <summary>
        /// Applies the up operation by the specified migration builder.
        /// </summary>
        /// <param name="migrationBuilder">The specified migration builder.</param>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable so existing TextDatas rows need no default value when the column is added;
            // rows left null are not marked as system-defined.
            migrationBuilder.AddColumn<int>(
                 name: "SystemDefinedKey",
                 table: "TextDatas",
                 type: "int",
                 nullable: true
            );
            // Same column and nullability as on TextDatas, so both tables mark system-defined
            // records the same way.
            migrationBuilder.AddColumn<int>(
                name: "SystemDefinedKey",
                table: "PaymentTools",
                type: "int",
                nullable: true
            );

        }
        /// <summary>
        /// Applies the down operation by the specified migration builder.
        /// </summary>
        /// <param name="migrationBuilder">The specified migration builder.</param>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any keys stored in it, so reverting and reapplying
            // leaves every row null again.
            migrationBuilder.DropColumn(
                name: "SystemDefinedKey",
                table: "TextDatas");
            migrationBuilder.DropColumn(
                name: "SystemDefinedKey",
                table: "PaymentTools");
        }
    }
            
    
}
