/*
 * An organization id paired with its share flag, without the organization name.
 */
namespace Bellavex.Restaurant.Entity.Dto.Share
{
    public class ShareRecordKeyValueDto
    {
        public int OrganizationId { get; set; }

        public bool Share { get; set; }
    }
}
