/*
 * One organization, given by id and name, with whether the record is shared with it.
 */
namespace Bellavex.Restaurant.Entity.Dto.Share
{
    public class ShareRecordDto
    {
        public int OrganizationId { get; set; }

        public string Organization { get; set; }

        public bool Share { get; set; }
    }
}
