#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220512091540_AddOrderEditDate_To_Order_And_Table")]
    public partial class AddOrderEditDate_To_Order_And_Table : Migration
    {
    }
}
