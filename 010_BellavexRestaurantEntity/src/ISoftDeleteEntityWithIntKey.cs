namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Entity with an int Id that is flagged as Deleted rather than removed.
    /// </summary>
    public interface ISoftDeleteEntityWithIntKey : IEntityWithIntKey, ISoftDelete
    {
    }
}
