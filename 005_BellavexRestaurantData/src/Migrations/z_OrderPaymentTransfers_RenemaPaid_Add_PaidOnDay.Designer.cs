using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Bellavex.Restaurant.Data;

namespace Bellavex.Restaurant.Data.Migrations
{
    public partial class z_OrderPaymentTransfers_RenemaPaid_Add_PaidOnDay : Migration
    {
    }
}
