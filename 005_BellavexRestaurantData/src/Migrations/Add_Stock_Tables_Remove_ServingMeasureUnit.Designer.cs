#nullable disable

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Bellavex.Restaurant.Data;

namespace Bellavex.Restaurant.Data.Migrations
{
    public partial class Add_Stock_Tables_Remove_ServingMeasureUnit : Migration
    {
    }
}
