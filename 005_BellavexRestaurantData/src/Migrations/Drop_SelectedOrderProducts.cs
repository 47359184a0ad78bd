using Microsoft.EntityFrameworkCore.Migrations;
using Bellavex.Restaurant.Data;


namespace Bellavex.Restaurant.Data.Migrations
{
    public partial class Drop_SelectedOrderProducts : Migration
    {
    }
}
