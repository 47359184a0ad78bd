#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Bellavex.Restaurant.Data.Migrations
{
    public partial class AddOrderEditDate_To_Order_And_Table : Migration
    {
    }
}
