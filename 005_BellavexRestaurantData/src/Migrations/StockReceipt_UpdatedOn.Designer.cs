using Microsoft.EntityFrameworkCore.Migrations;

namespace Bellavex.Restaurant.Data.Migrations
{
    public partial class StockReceipt_UpdatedOn : Migration
    {
    }
}
