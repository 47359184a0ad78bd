namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Marker for every entity, so generic data code can constrain on it.
    /// </summary>
    public interface IEntity
    {
    }
}
