/*
 * Links a serving to a measure unit through integer Factor and Divisor values and a default flag.
 */
namespace Bellavex.Restaurant.Business.Services.Dto;

public class ServingMeasureUnitDto
{
    public bool Default { get; set; }
    public int Factor { get; set; }
    public int Divisor { get; set; }

    public MeasureUnitKeyValueDto MeasureUnit { get; set; }
}
