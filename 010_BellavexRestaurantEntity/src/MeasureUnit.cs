/*
 * Defines a measure unit with name, ERP key, language, system-defined flags and the servings that
 * use it. A unit can point to another unit as its base, with an optional multiplier.
 */
using System;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    public class MeasureUnit : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public bool Deleted { get; set; }
        public string Name { get; set; }
        public int RecordScopeId { get; set; }
        public string ErpIntegrationKey { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public int LanguageId { get; set; }
        public int? MainId { get; set; }
        public bool Clone { get; set; }
        public int? OriginId { get; set; }
        /// <summary>
        /// SystemDefinedKey is nullable and stored next to the SystemDefined flag.
        /// </summary>
        public bool SystemDefined { get; set; }
        public int? SystemDefinedKey { get; set; }
        public Language Language { get; set; }
        public List<Serving> Servings { get; set; }

        /// <summary>
        /// The base reference is self-referential and, like its multiplier, nullable, so a unit may
        /// stand on its own with no base.
        /// </summary>
        public int? BaseMeasureUnitId { get; set; }
        public MeasureUnit BaseMeasureUnit { get; set; }
        public decimal? BaseMeasureUnitMultiplier { get; set; }
    }
}
