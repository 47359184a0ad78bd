/*
 * Batch of per-table updates, each carrying its own table id.
 */
using System.Collections.Generic;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class TableMultipleUpdateDto
    {
        public List<TableUpdateForMultipleDto> Tables { get; set; }
    }
}
