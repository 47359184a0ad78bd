using Microsoft.EntityFrameworkCore.Migrations;
namespace Bellavex.Restaurant.Data.Migrations;

public partial class z_MaterialTransaction_Add_ItemCount: Migration
{
}
