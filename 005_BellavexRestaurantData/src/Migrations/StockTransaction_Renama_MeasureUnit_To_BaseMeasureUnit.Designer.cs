using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Bellavex.Restaurant.Entity.Common;
using Bellavex.Restaurant.Entity.Entities;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    public partial class StockTransaction_Renama_MeasureUnit_To_BaseMeasureUnit : Migration
    {
    }
}
