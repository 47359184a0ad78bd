/*
 * Serving data without a product reference, Active flag or timestamps, keeping type, amount,
 * barcode, display order, default flag, measure units and price with currency.
 */
using System.Collections.Generic;

namespace Bellavex.Restaurant.Business.Services.Dto;

public class ServingForProductDto
{
    public int Id { get; set; }

    public ServingTypeKeyValueDto ServingType { get; set; }

    public decimal Value { get; set; }

    public string Barcode { get; set; }

    public int DisplayOrder { get; set; }

    public bool Default { get; set; }

    public List<ServingMeasureUnitDto> MeasureUnits { get; set; }
    
    public decimal Price { get; set; }

    public CurrencyUnitDto CurrencyUnit { get; set; }
}
