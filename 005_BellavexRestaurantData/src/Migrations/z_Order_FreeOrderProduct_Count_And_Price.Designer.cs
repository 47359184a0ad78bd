using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220423095720_z_Order_FreeOrderProduct_Count_And_Price")]
    public partial class z_Order_FreeOrderProduct_Count_And_Price : Migration
    {
    }
}
