using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Bellavex.Restaurant.Data.Migrations;

[DbContext(typeof(PrisarelContext))]
[Migration("20220505120801_Add_DataChangeLog_Drop_AuditHistories")]
public partial class Add_DataChangeLog_Drop_AuditHistories : Migration { }
