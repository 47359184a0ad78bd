/*
 * Schema migration that adds a nullable integer ItemCount column to the MaterialTransactions table
 * on upgrade and removes it on rollback.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Bellavex.Restaurant.Data;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.Data.Migrations
{
  /// <inheritdoc />
  [DbContext(typeof(PrisarelContext))]
  [Migration("20220421145555_z_MaterialTransaction_Add_ItemCount")]
  public partial class z_MaterialTransaction_Add_ItemCount : Migration
  {
    /// <summary>
    ///Belge öğeleri say
    /// </summary>
    protected override void Up(MigrationBuilder migrationBuilder)
    {
      
      // Being nullable, the column needs no default, so existing rows keep null until something
      // writes a count.
      migrationBuilder.AddColumn<int>("ItemCount",  "MaterialTransactions", type: "int", nullable: true);
      
     
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
      // Reverses Up; dropping the column discards any counts already stored in it.
      migrationBuilder.DropColumn("ItemCount",  "MaterialTransactions");
    }

   
  }
}
