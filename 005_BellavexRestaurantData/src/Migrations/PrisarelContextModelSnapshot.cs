namespace Bellavex.Restaurant.Data.Migrations
{
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

    [DbContext(typeof(PrisarelContext))]
    partial class PrisarelContextModelSnapshot : ModelSnapshot
    {
    }
}
