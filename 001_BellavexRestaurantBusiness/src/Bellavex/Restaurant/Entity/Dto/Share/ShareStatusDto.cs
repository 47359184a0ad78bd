/*
 * Holds a single Share flag giving a record's sharing state.
 */
namespace Bellavex.Restaurant.Entity.Dto.Share
{
    public class ShareStatusDto
    {
        public bool Share { get; set; }
    }
}
