using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220422152156_z_PaymentTransactio_PaymentTypeId")]
    public partial class z_PaymentTransactio_PaymentTypeId : Migration
    {
    }
}
