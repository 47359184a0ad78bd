#nullable disable

namespace Bellavex.Restaurant.Data.Migrations
{
    public partial class versionV1007z12
    {
    }
}
