/*
 * Serving data for a case view: type, amount, barcode, default flag, display order, measure units,
 * and price with currency. ServingType uses the lighter ServingTypeCaseDto, which carries no
 * translations.
 */
using System.Collections.Generic;

namespace Bellavex.Restaurant.Business.Services.Dto;

public class ServingCaseDto
{
    public int Id { get; set; }

    public ServingTypeCaseDto ServingType { get; set; }

    public decimal Value { get; set; }

    public string Barcode { get; set; }

    public bool Default { get; set; }

    public int DisplayOrder { get; set; }

    public List<MeasureUnitCaseDto> MeasureUnits { get; set; }
    
    public decimal Price { get; set; }

    public CurrencyUnitDto CurrencyUnit { get; set; }
}
