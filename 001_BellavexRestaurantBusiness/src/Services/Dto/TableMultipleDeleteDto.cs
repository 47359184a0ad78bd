/*
 * Array of table ids for deleting several tables in one call.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class TableMultipleDeleteDto
    {
        public int[] TableIds { get; set; }
    }
}
