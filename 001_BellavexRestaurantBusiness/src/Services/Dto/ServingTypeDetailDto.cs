/*
 * Full serving type view: name, SystemDefined flag, all translations, a single LanguageDto, a
 * record scope and timestamps. Translates holds a name for each language, while Language is one
 * separate reference.
 */
using System;
using System.Collections.Generic;
using Bellavex.Restaurant.Business.Common.Dto;

namespace Bellavex.Restaurant.Business.Services.Dto;

public class ServingTypeDetailDto
{
    public int Id { get; set; }

    public string Name { get; set; }

    public bool SystemDefined { get; set; }

    public List<ServingTypeTranslateDto> Translates { get; set; }

    public LanguageDto Language { get; set; }

    public RecordScopeDto RecordScope { get; set; }

    public DateTime CreateDate { get; set; }

    public DateTime UpdateDate { get; set; }
}
