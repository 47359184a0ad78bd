using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Bellavex.Restaurant.Data;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    public partial class ApplicationLicences_Lic : Migration
    {
    }
}
