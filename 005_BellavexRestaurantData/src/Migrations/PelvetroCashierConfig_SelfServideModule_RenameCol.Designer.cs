using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220513095429_PelvetroCashierConfig_SelfServideModule_RenameCol")]
    public partial class PelvetroCashierConfig_SelfServideModule_RenameCol : Migration
    {
    }
}
