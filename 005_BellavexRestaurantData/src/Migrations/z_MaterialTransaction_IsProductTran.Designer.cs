using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220421154049_z_MaterialTransaction_IsProductTran")]
    public partial class z_MaterialTransaction_IsProductTran : Migration
    {
    }
}
