using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Bellavex.Restaurant.Data.Migrations
{
    public partial class z_RemoveForeignKeys_FromTranTables : Migration
    {
    }
}
