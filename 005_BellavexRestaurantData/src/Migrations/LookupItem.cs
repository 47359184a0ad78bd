using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;

namespace Bellavex.Restaurant.Data.Migrations
{
  [DbContext(typeof(PrisarelContext))]
  [Migration("20220430110123_LookupItem")]
  public partial class LookupItem: Migration
  {

  }
}
