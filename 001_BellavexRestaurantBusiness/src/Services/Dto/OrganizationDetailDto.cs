/*
 * Carries the full read view of one organization. It holds identity, company, address, language
 * and currency settings, the branch and head-office link, and per-order-type numbering options.
 * Ids sit beside their nested objects, such as DefaultLanguageId with DefaultLanguage and
 * DefaultCurrencyUnitId with DefaultCurrencyUnit. The numbering settings come as MaxOrderNoStart
 * values matched with Generate flags.
 */
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services.Dto
{

    public class OrganizationDetailDto

    {

        public int Id { get; set; }
        public string Name { get; set; }
        public int? CompanyId { get; set; }
        public string Company { get; set; }
        public AddressDto Address { get; set; }
        public bool Deleted { get; set; }
        public string Info { get; set; }
        public string WarehouseCode { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }

        public int DefaultLanguageId { get; set; }
        public LanguageDto DefaultLanguage { get; set; }

        public CurrencyUnitDto DefaultCurrencyUnit { get; set; }
        public string PermissionKey { get; set; }
        public List<LanguageDto> LanguageForTranslate { get; set; }


        public int DefaultCurrencyUnitId { get; set; }

        /// <summary>
        /// Nullable here, unlike the plain bool in OrganizationDto, so an unset value stays null
        /// rather than reading as false.
        /// </summary>
        public bool? IsBranch { get; set; }
        public OrganizationKeyValueDto HeadOffice { get; set; }

        public MovedOrderReprintModes MovedOrderReprintMode { get; set; }


        public int MaxOrderNoStart { get; set; }
        public int ServeMaxOrderNoStart { get; set; }
        public int PacketMaxOrderNoStart { get; set; }
        public int ComeGetMaxOrderNoStart { get; set; }
        public int SelfServiceMaxOrderNoStart { get; set; }
        public int NamedServiceMaxOrderNoStart { get; set; }

        /// <summary>
        /// These five flags and TrackStocks start as true, so an instance whose values are never
        /// assigned keeps them on. The other bool properties start false.
        /// </summary>
        public bool GenerateServeOrderNo { get; set; } = true;
        public bool GeneratePacketOrderNo { get; set; } = true;
        public bool GenerateComeGetOrderNo { get; set; } = true;
        public bool GenerateSelfServiceOrderNo { get; set; } = true;
        public bool GenerateNamedServiceOrderNo { get; set; } = true;
        public Guid? Key { get; set; }
        public bool TrackStocks { get; set; } = true;

    }
}
