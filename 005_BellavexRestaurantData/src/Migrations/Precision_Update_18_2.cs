using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Bellavex.Restaurant.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220611153117_Precision_Update_18_2")]
    public partial class Precision_Update_18_2 : Migration
    {
    }
}
