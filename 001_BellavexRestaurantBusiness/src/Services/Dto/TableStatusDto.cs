/*
 * Table status with its status string and translations for each language.
 */
using System.Collections.Generic;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class TableStatusDto
    {
        public int Id { get; set; }

        public string Status { get; set; }

        public List<TableStatusTranslateDto> Translates { get; set; }

    }
}
