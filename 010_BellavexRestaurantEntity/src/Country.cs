
namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Country of addresses and provinces.
    /// </summary>
    public class Country : IEntityWithIntKey
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
