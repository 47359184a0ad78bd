#nullable disable

using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Utils;

namespace Bellavex.Restaurant.Data.Migrations
{
    public partial class versionV10073 : Migration
    {
    }
}
