using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Bellavex.Restaurant.Data;
using Bellavex.Restoran.Contracts.Enums;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    public partial class z_Add_MovedOrderReprintMode_To_Org : Migration
    {
    }
}
