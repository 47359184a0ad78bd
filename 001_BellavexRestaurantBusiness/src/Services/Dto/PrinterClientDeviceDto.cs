/*
 * Shapes for printer client devices: a create body that lists several printer names for one
 * ClientUuid, a read view holding a single printer name per record, and an update that only
 * changes the printer name.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{


    public class PrinterClientDeviceCreateDto 
    {

        public List<PrinterClientDeviceCreateSubDto> PrinterNameList { get; set; }
        public string ClientUuid { get; set; }


    }

    public class PrinterClientDeviceDto 
    {
        public int Id { get; set; }
        public DateTime CreateDate { get; set; }
        public string PrinterName { get; set; }
        public string ClientUuid { get; set; }
    }
        

    public class PrinterClientDeviceUpdateDto 
    {

        public string PrinterName { get; set; }

    }

    public class PrinterClientDeviceCreateSubDto
    {

        public string PrinterName { get; set; }
    }
}
