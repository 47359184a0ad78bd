/*
 * Serving type reference used inside serving DTOs, carrying id, name, SystemDefined flag and
 * translations.
 */
using System.Collections.Generic;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class ServingTypeKeyValueDto
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public bool SystemDefined { get; set; }

        public List<ServingTypeTranslateDto> Translates { get; set; }

    }
}
