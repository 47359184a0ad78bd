/*
 * Holds six independent true/false switches, one per currency unit attribute; each starts false
 * until set.
 */
namespace Bellavex.Restaurant.Business.Params
{
    public class CurrencyUnitParams
    {
        public bool Name { get; set; }
        public bool Summary { get; set; }
        public bool Code { get; set; }
        public bool Number { get; set; }
        public bool UnitName { get; set; }
        public bool UnitSymbol { get; set; }
    }
}
