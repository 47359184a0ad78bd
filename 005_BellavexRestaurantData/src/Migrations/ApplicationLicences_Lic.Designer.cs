using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Bellavex.Restaurant.Data;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220512111209_ApplicationLicences_Lic")]
    public partial class ApplicationLicences_Lic : Migration
    {
    }
}
