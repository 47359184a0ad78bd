/*
 * Defines the printer shapes. Create and update bodies refer to the client device, table group and
 * products by id, while the read view nests the table group and products. A key-value reference
 * adds a Default flag and the printer type. All three full shapes carry six writer flags; five
 * share their suffixes with the organization's order-numbering settings, and AnyTimeWriter has no
 * counterpart there.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    
    public class PrinterCreateDto 
    {
        public string Name { get; set; }

        public int PrinterClientDeviceId { get; set; }

        /// <summary>
        /// Nullable, so a printer can be described without a table group. ProductIds is null unless
        /// assigned.
        /// </summary>
        public int? TableGroupId { get; set; }
        public int[] ProductIds { get; set; }
        public int PrinterTypeId { get; set; }

        public bool ServeWriter { get; set; }
        public bool PacketWriter { get; set; }
        public bool ComeGetWriter { get; set; }
        public bool SelfServiceWriter { get; set; }
        public bool AnyTimeWriter { get; set; }

        public bool NamedServiceWriter { get; set; }

        /// <summary>
        /// Starts false like all the writer flags, so a create body that omits it carries false.
        /// </summary>
        public bool IsActive { get; set; }

    }

    public class PrinterDto 
    {
        public int Id { get; set; }
        public string Name { get; set; }

        public string PrinterName { get; set; }

        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }

        public bool ServeWriter { get; set; }
        public bool PacketWriter { get; set; }
        public bool ComeGetWriter { get; set; }
        public bool SelfServiceWriter { get; set; }
        public bool NamedServiceWriter { get; set; }
        public bool AnyTimeWriter { get; set; }

        /// <summary>
        /// The read view keeps the device as a bare id, unlike TableGroup and Products, which are
        /// nested objects.
        /// </summary>
        public int PrinterClientDeviceId { get; set; }

        public bool IsActive { get; set; }
        public int PrinterTypeId { get; set; }
        public string PrinterTypeName { get; set; }
        

        public TableGroupDto TableGroup { get; set; }
        public List<ProductKeyValueDto> Products { get; set; }


    }

    public class PrinterKeyValueDto 
    {
        public int Id { get; set; }
        public string Name { get; set; }

        public bool Default { get; set; }
        public int PrinterTypeId { get; set; }
        public string PrinterTypeName { get; set; }


    }

    public class PrinterUpdateDto 
    {
        public string Name { get; set; }

        public int PrinterClientDeviceId { get; set; }

        public int? TableGroupId { get; set; }
        public int[] ProductIds { get; set; }
        public int PrinterTypeId { get; set; }
        public bool ServeWriter { get; set; }
        public bool PacketWriter { get; set; }
        public bool ComeGetWriter { get; set; }
        public bool SelfServiceWriter { get; set; }
        public bool NamedServiceWriter { get; set; }
        public bool AnyTimeWriter { get; set; }

        public bool IsActive { get; set; }


    }
}
