/*
 * Configures a named printer for an organization and an optional table group. Writer flags choose
 * the order kinds it prints for, IsActive switches it on or off, and ProductPrinter records link
 * it to products. Its type is kept as a nullable PrinterTypeId, with an unmapped enum view over
 * it.
 */
using System;
using Bellavex.Restaurant.Entity.EntityInterface.Generated;
using Bellavex.Restaurant.Entity.Enums;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using Bellavex.Restaurant.Entity.EntityInterface;


namespace Bellavex.Restaurant.Entity
{
    public class Printer : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string PrinterName { get; set; }

        public string? ClientUUID { get; set; }

        public int PrinterClientDeviceId { get; set; }

        public int OrganizationId { get; set; }

        public int? TableGroupId { get; set; }

        public bool ServeWriter { get; set; }

        public bool PacketWriter { get; set; }

        public bool ComeGetWriter { get; set; }

        public bool SelfServiceWriter { get; set; }

        public bool NamedServiceWriter { get; set; }
        
        public bool AnyTimeWriter { get; set; }

        public bool IsActive { get; set; }

        public DateTime CreateDate { get; set; }

        public DateTime UpdateDate { get; set; }

        public bool Deleted { get; set; }

        public List<ProductPrinter> Products { get; set; }

        public Organization Organization { get; set; }
        public TableGroup TableGroup { get; set; }

        /// <summary>
        /// Reads PrinterTypeId as the enum and falls back to PrinterTypesEnum.Order when the id is
        /// null, so an untyped printer reports as Order. Setting the property always stores a
        /// non-null id, after which the fallback no longer applies.
        /// </summary>
        [NotMapped]
        public PrinterTypesEnum PrinterTypeEnum
        {
            get => this.PrinterTypeId != null ?(PrinterTypesEnum)this.PrinterTypeId : PrinterTypesEnum.Order;
            set => this.PrinterTypeId = (int)value;
        }
        
        public int? PrinterTypeId { get; set; }
        public PrinterTypes PrinterType { get; set; }
    }
}
