using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    /// <inheritdoc />
    public partial class StockTransaction_Add_OrganizationId : Migration
    {
    }
}
