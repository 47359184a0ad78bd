using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Bellavex.Restaurant.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220411133516_version-V1.0.0.7.zz-0013")]
    public partial class versionV1007zz0013 : Migration
    {
    }
}
