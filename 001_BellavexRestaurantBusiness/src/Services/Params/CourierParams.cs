/*
 * Two fields: a search string and a Deleted flag that is false by default.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
    public class CourierParams
    {
        public string Search { get; set; }
        public bool Deleted { get; set; }
    }
}
