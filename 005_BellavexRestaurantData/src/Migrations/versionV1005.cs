using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Bellavex.Restaurant.Data.Migrations
{
    /// <inheritdoc />
    public partial class versionV1005 : Migration
    {
    }
}
