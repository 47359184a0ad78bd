/*
 * An application with its name, description, Activate and Configuration flags, and the list of its
 * clients.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class ApplicationDetailDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Activate { get; set; }
        public bool Configuration { get; set; }
        public List<AppClientDto> AppClients { get; set; }
    }
}
