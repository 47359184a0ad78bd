#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220429103653_StockTrans_Receipt_NullableFields_Update")]
    public partial class StockTrans_Receipt_NullableFields_Update : Migration
    {
    }
}
