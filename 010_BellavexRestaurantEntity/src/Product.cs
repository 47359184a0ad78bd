using Bellavex.Restaurant.Entity.EntityInterface;
using System;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Soft-deleted and ordered by DisplayOrder. MainId, Clone and OriginId are plain nullable ids
    /// and fields with no navigation shown.
    /// </summary>
    public class Product:ISoftDeleteEntityWithIntKey, IDisplayOrder
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int LanguageId { get; set; }

        public int? RecordScopeId { get; set; }

        public DateTime CreateDate { get; set; }

        public DateTime UpdateDate { get; set; }

        public int? MainId { get; set; }

        public string? ErpIntegrationKey { get; set; }

        public string? Info { get; set; }
        public bool Favorite { get; set; }
        public bool Deleted { get; set; }
        public bool Active { get; set; }
        public bool Synchronous { get; set; }

        public int DisplayOrder { get; set; }

        public int? TaxDefinitionId { get; set; }
        
        public bool Clone { get; set; }
        
        public int? OriginId { get; set; }
        
        public int? ReportGroupId { get; set; }
        
        public int OrganizationId { get; set; }
        public Organization Organization { get; set; }
        public Language Language { get; set; }
        
        public ReportGroup? ReportGroup { get; set; }

        public TaxDefinition? TaxDefinition { get; set; }

        public List<OrderProduct> OrderProducts { get; set; }

        public List<ProductFeatureGroup> FeatureGroups { get; set; }

        public List<ProductMenuGroup> MenuGroups { get; set; }

        public List<ProductPrinter> Printers { get; set; }
        
        public List<ProductMonitor> Monitors { get; set; }
        
        public List<Serving> Servings { get; set; }
        
        /// <summary>
        /// Gets or sets whether stock control should be performed on this product.
        /// </summary>
        public bool? TrackStock { get; set; }

        /// <summary>
        /// Gets or sets the critical stock quantity that will generate alerts.
        /// </summary>
        public double? CriticalReportingStockQuantity { get; set; }

        /// <summary>
        /// Gets or sets the unit of measure for stock management (e.g., g, Piece).
        /// </summary>
        public int StockMeasureUnitId { get; set; }

        /// <summary>
        /// Navigation property to the measure unit entity.
        /// </summary>
        public MeasureUnit StockMeasureUnit { get; set; }
    }
}
