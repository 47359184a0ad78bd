/*
 * Small interfaces that let shared code treat entities alike by client id, display order, a typed
 * Id key or a soft-delete flag.
 */
namespace Bellavex.Restaurant.Entity
{

    public interface IAppClientConfig
    {
        int AppClientId { get; set; }
    }

    public interface IDisplayOrder
    {
        int DisplayOrder { get; set; }
    }
    public interface IEntityWithKey<TKey> : IEntity
    {
        //
        // Summary:
        //     Unique identifier for this entity.
        TKey Id { get; set; }
    }

    public interface ISoftDelete
    {
        bool Deleted { get; set; }
    }
}
