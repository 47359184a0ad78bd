/*
 * Full view of one serving: its type with translations, amount, barcode, display order, default
 * and active flags, the owning product, measure units, price with currency and creation time.
 * Unlike ServingDto it names the product and drops UpdateDate and RecordScope.
 */
using System;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Business.Services.Dto;

public class ServingDetailDto
{
    public int Id { get; set; }

    public ServingTypeKeyValueDto ServingType { get; set; }

    public decimal Value { get; set; }

    public string Barcode { get; set; }

    public int DisplayOrder { get; set; }

    public bool Default { get; set; }

    public ProductKeyValueDto Product { get; set; }

    public List<ServingMeasureUnitDto> MeasureUnits { get; set; }
    
    public decimal Price { get; set; }

    public CurrencyUnitDto CurrencyUnit { get; set; }

    public bool Active { get; set; }
    
    public DateTime CreateDate { get; set; }
}
