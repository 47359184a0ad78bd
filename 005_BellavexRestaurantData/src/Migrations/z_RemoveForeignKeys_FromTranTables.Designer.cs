using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220423191911_z_RemoveForeignKeys_FromTranTables")]
    public partial class z_RemoveForeignKeys_FromTranTables : Migration
    {
    }
}
