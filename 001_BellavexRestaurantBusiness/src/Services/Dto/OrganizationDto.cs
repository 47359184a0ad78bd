/*
 * Holds the list-level view of an organization, with the same language, currency, reprint and
 * order-numbering settings as OrganizationDetailDto. It has no company, address, info, deletion or
 * stock-tracking fields, and it adds MainId.
 */
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    

    public class OrganizationDto 

    { 

       public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// CreateDate and IsBranch are non-nullable here, so unset values read as DateTime.MinValue
        /// and false rather than null.
        /// </summary>
        public DateTime CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public int MainId { get; set; }

        public string WarehouseCode { get; set; }

        public bool IsBranch { get; set; }
        public string PermissionKey { get; set; }
        public OrganizationKeyValueDto HeadOffice { get; set; }
        public LanguageDto DefaultLanguage { get; set; }

        public CurrencyUnitDto DefaultCurrencyUnit { get; set; }

        public List<LanguageDto> LanguageForTranslate { get; set; }

        public int DefaultLanguageId { get; set; }

        public int DefaultCurrencyUnitId { get; set; }


        public MovedOrderReprintModes MovedOrderReprintMode { get; set; }


        /// <summary>
        /// There are six starting numbers: a general one, plus one for each of the five order types
        /// that also have a Generate flag below. Any of them left unset is 0.
        /// </summary>
        public int MaxOrderNoStart { get; set; }
        public int ServeMaxOrderNoStart { get; set; }
        public int PacketMaxOrderNoStart { get; set; }
        public int ComeGetMaxOrderNoStart { get; set; }
        public int SelfServiceMaxOrderNoStart { get; set; }
        public int NamedServiceMaxOrderNoStart { get; set; }

        /// <summary>
        /// These start as true and stay true if never assigned.
        /// </summary>
        public bool GenerateServeOrderNo { get; set; } = true;
        public bool GeneratePacketOrderNo { get; set; } = true;
        public bool GenerateComeGetOrderNo { get; set; } = true;
        public bool GenerateSelfServiceOrderNo { get; set; } = true;
        public bool GenerateNamedServiceOrderNo { get; set; } = true;
        public Guid? Key { get; set; }

    }
}
