/*
 * Seeds six system-defined measure units. All of them use language 1 and record scope 1, and each
 * is identified by SystemDefinedKey 1 to 6 because no Id is set. A static name map, looked up by
 * the same Name strings, links the volume and weight units to their base units. Adet has no entry
 * in the map.
 */
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Seed.Source
{
    public class MeasureUnitDataSet
    {
        /// <summary>
        /// The property has no setter, but the list itself can still be changed by whoever holds
        /// the instance.
        /// </summary>
        public List<MeasureUnit> DataSet { get; } = new()
        {
            new MeasureUnit(){ Name = "Adet", LanguageId = 1, Deleted = false, RecordScopeId = 1
                    , Clone = false, SystemDefinedKey = 1, SystemDefined = true },
            new MeasureUnit(){ Name = "Kilogram", LanguageId = 1, Deleted = false, RecordScopeId = 1
                    , Clone = false, SystemDefined = true , SystemDefinedKey = 2 },
            new MeasureUnit(){ Name = "Gram", LanguageId = 1, Deleted = false, RecordScopeId = 1
                    , Clone = false, SystemDefined = true , SystemDefinedKey = 3 },
            new MeasureUnit(){ Name = "Litre", LanguageId = 1, Deleted = false, RecordScopeId = 1
                    , Clone = false, SystemDefinedKey = 4, SystemDefined = true },
            new MeasureUnit(){ Name = "Mililitre", LanguageId = 1, Deleted = false, RecordScopeId = 1
                    , Clone = false, SystemDefined = true , SystemDefinedKey = 5 },
            new MeasureUnit(){ Name = "Santilitre", LanguageId = 1, Deleted = false, RecordScopeId = 1
                    , Clone = false, SystemDefined = true , SystemDefinedKey = 6 },
        };

        /// <summary>
        /// Maps a unit name to its base unit and the factor that converts into it. Litre and
        /// Kilogram are bases themselves and hold (null, null). For example, 250 Gram at 0.001
        /// gives 0.25 Kilogram, and 33 Santilitre at 0.01 gives 0.33 Litre.
        /// </summary>
        private static readonly Dictionary<string, (string baseUnit, decimal? coefficient)> _baseMeasureUnitMap = new()
        {
            { "Litre", new() },
            { "Kilogram", new() },
            { "Gram", new("Kilogram", 0.001M) },
            { "Mililitre", new("Litre", 0.001M) },
            { "Santilitre", new("Litre", 0.01M) }
        };

        /// <summary>
        /// Lookup is by exact, case-sensitive key, so "gram" misses while "Gram" returns
        /// ("Kilogram", 0.001).
        /// </summary>
        public static (string baseUnit, decimal? coefficient) GetBaseMeasureUnit(string name)
        {
            // A name that is not found returns coefficient 0, not null. So "Adet" gives (null, 0),
            // while the base unit "Litre" gives (null, null), and callers can tell the two cases
            // apart.
            if (_baseMeasureUnitMap.ContainsKey(name)) return _baseMeasureUnitMap[name];
            else return new(null, 0);
        }

        /// <summary>
        /// Each read builds a new list of the five map keys, so Adet is never included.
        /// </summary>
        public static List<string> GetMeasureUnitNamesWithBase => _baseMeasureUnitMap.Keys.ToList();
    }
}
