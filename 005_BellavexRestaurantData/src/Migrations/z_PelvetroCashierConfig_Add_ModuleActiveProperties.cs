using Microsoft.EntityFrameworkCore.Migrations;

namespace Bellavex.Restaurant.Data.Migrations
{
    public partial class z_PelvetroCashierConfig_Add_ModuleActiveProperties : Migration
    {
    }
}
