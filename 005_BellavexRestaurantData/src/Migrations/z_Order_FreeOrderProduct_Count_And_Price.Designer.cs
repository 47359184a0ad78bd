using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    public partial class z_Order_FreeOrderProduct_Count_And_Price : Migration
    {
    }
}
