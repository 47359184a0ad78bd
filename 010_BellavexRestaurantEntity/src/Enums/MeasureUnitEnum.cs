/*
 * Units of measure numbered 1 to 6, so zero names no unit.
 */
using Bellavex.Restaurant.Utils;

namespace Bellavex.Restaurant.Entity.Enums
{
    public enum MeasureUnitEnum
    {
        Piece =1,
        Kilogram=2,
        Gram = 3,
        Liter = 4,
        Milliliter= 5,
        SantiLiter = 6,
    }
}
