/*
 * Batch of TableCreateDto items for creating several tables at once.
 */
using System.Collections.Generic;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class TableMultipleCreateDto
    {
        public List<TableCreateDto> Tables { get; set; }
    }
}
