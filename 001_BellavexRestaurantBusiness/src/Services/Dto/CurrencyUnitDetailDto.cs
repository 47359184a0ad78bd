namespace Bellavex.Restaurant.Business.Services.Dto {
    /// <summary>
    /// Currency unit with every field of the entity: ISO number, unit name and symbol besides name and code.
    /// </summary>
    public class CurrencyUnitDetailDto : CurrencyUnitDto {
        public int Number { get; set; }
        public string UnitName { get; set; }
        public string UnitSymbol { get; set; }
    }
}
