using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Bellavex.Restaurant.Data.Migrations
{
    /// <inheritdoc />
    public partial class versionV1007zz0013 : Migration
    {
    }
}
