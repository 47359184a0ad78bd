using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Bellavex.Restaurant.Data;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220325105441_version-V1.0.0.4-1")]
    public partial class versionV10041 : Migration
    {
    }
}
