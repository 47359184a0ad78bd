/*
 * Update input holding the list of organization ids and share flags to apply.
 */
using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity.Dto.Share
{
    public class ShareRecordUpdateDto
    {
        public List<ShareRecordKeyValueDto> Organizations { get; set; }
    }
}
