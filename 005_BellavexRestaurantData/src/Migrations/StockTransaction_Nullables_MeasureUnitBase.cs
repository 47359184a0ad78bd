using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Bellavex.Restaurant.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220427150650_StockTransaction_Nullables_MeasureUnitBase")]
    public partial class StockTransaction_Nullables_MeasureUnitBase : Migration
    {
    }
}
