using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// One of the client applications (ids 8000 and up in the seed); Configuration tells whether it has settings.
    /// </summary>
    public class Application : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Deleted { get; set; }
        public bool Configuration { get; set; }
        public bool Activate { get; set; }
        public List<AppClient> AppClients { get; set; }
    }
}
