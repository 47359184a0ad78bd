using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    public partial class z_Order_OrderProduct_LastEditedByClientName : Migration
    {
    }
}
