/*
 * Read, patch and update shapes recording which order kinds a numerator includes: serve, packet
 * and come-get. Every flag defaults to false, and only the read and update shapes carry Editable.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class PelvetroNumeratorConfigDto
    {
        public int Id { get; set; }
        public bool IsIncludeServeOrder { get; set; }
        public bool IsIncludePacketOrder { get; set; }
        public bool IsIncludeComeGetItOrder { get; set; }
        public bool Editable { get; set; }
    }

    public class PelvetroNumeratorConfigPatchDto
    {
        public bool IsIncludeServeOrder { get; set; }
        public bool IsIncludePacketOrder { get; set; }
        public bool IsIncludeComeGetItOrder { get; set; }
    }

    public class PelvetroNumeratorConfigUpdateDto
    {
        public bool IsIncludeServeOrder { get; set; }
        public bool IsIncludePacketOrder { get; set; }
        public bool IsIncludeComeGetItOrder { get; set; }
        public bool Editable { get; set; }
    }
}
