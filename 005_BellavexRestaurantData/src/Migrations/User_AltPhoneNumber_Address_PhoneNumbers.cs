#nullable disable

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    [DbContext(typeof(PrisarelContext))]
    [Migration("20220425143359_User_AltPhoneNumber_Address_PhoneNumbers")]
    public partial class User_AltPhoneNumber_Address_PhoneNumbers : Migration
    {
    }
}
