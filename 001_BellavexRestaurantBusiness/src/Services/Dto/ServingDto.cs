/*
 * Serving data with type, amount, barcode, default and active flags, display order, measure units,
 * price and currency, together with create and update times and a RecordScopeDto from Common.Dto.
 * It leaves out the owning product that ServingDetailDto includes.
 */
using System;
using System.Collections.Generic;
using Bellavex.Restaurant.Business.Common.Dto;

namespace Bellavex.Restaurant.Business.Services.Dto;

public class ServingDto
{
    public int Id { get; set; }

    public ServingTypeKeyValueDto ServingType { get; set; }

    public decimal Value { get; set; }

    public string Barcode { get; set; }

    public bool Default { get; set; }

    public int DisplayOrder { get; set; }

    public List<ServingMeasureUnitDto> MeasureUnits { get; set; }

    public DateTime CreateDate { get; set; }

    public DateTime UpdateDate { get; set; }

    public RecordScopeDto RecordScope { get; set; }
    
    public decimal Price { get; set; }

    public CurrencyUnitDto CurrencyUnit { get; set; }

    public bool Active { get; set; }
}
