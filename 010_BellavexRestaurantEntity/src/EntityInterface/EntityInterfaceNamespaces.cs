// Several entity files import these namespaces; the entity interfaces themselves live in the root
// namespace Bellavex.Restaurant.Entity (IEntity.cs, IEntityWithIntKey.cs, ISoftDeleteEntityWithIntKey.cs),
// where most of their users look for them. The declarations below only make the namespaces exist.
namespace Bellavex.Restaurant.Entity.EntityInterface
{
}

namespace Bellavex.Restaurant.Entity.EntityInterface.Generated
{
}
