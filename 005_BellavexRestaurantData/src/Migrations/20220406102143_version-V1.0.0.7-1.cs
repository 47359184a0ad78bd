using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220406102143_version-V1.0.0.7-1")]
    public partial class versionV10071 : Migration
    {
    }
}
