/*
 * Carries the editable settings of an organization for an update. Translation languages arrive as
 * an id array rather than the LanguageDto list the read views return.
 */
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    
    public class OrganizationUpdateDto 
    {
        public string Name { get; set; }
        /// <summary>
        /// A plain int here, while OrganizationDetailDto.CompanyId is nullable, so an omitted
        /// company reads as 0.
        /// </summary>
        public int CompanyId { get; set; }
        public string Info { get; set; }
        public string WarehouseCode { get; set; }
        public int DefaultLanguageId { get; set; }

        public int DefaultCurrencyUnitId { get; set; }
        public int[] LanguageForTranslateIds { get; set; }


        public MovedOrderReprintModes MovedOrderReprintMode { get; set; }

        public int MaxOrderNoStart { get; set; }
        public int ServeMaxOrderNoStart { get; set; }
        public int PacketMaxOrderNoStart { get; set; }
        public int ComeGetMaxOrderNoStart { get; set; }
        public int SelfServiceMaxOrderNoStart { get; set; }
        public int NamedServiceMaxOrderNoStart { get; set; }

        /// <summary>
        /// These flags and TrackStocks default to true, while the int settings above default to 0.
        /// </summary>
        public bool GenerateServeOrderNo { get; set; } = true;
        public bool GeneratePacketOrderNo { get; set; } = true;
        public bool GenerateComeGetOrderNo { get; set; } = true;
        public bool GenerateSelfServiceOrderNo { get; set; } = true;
        public bool GenerateNamedServiceOrderNo { get; set; } = true;
        public bool TrackStocks { get; set; } = true;


    }
}
