using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220311133347_version-V1.0.0.2")]
    public partial class versionV1002 : Migration
    {
    }
}
