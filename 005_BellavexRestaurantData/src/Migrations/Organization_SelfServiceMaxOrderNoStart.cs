using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220426070119_Organization_SelfServiceMaxOrderNoStart")]
    public partial class Organization_SelfServiceMaxOrderNoStart : Migration
    {
    }
}
