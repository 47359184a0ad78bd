using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations;

public partial class z_EndOfDay_DailyNo_Order_OrderNo : Migration {
}
