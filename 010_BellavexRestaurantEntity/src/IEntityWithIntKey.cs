namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Entity whose key is an int Id.
    /// </summary>
    public interface IEntityWithIntKey : IEntityWithKey<int>
    {
    }
}
