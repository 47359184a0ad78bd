using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220409093510_version-V1.0.0.7-2")]
    public partial class versionV10072 : Migration
    {
    }
}
