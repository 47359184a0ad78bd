/*
 * Carries the settings for creating an organization: identity fields, a default language and
 * currency, the ids of translation languages, and a MovedOrderReprintModes value. It also sets
 * starting order numbers, both overall and per order type, with one number-generation flag per
 * order type plus a stock-tracking flag.
 */
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class OrganizationCreateDto
    {
        public string Name { get; set; }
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
        /// All six flags default to true through their initializers, so a caller that omits one
        /// leaves it enabled. The MaxOrderNoStart values instead default to 0.
        /// </summary>
        public bool GenerateServeOrderNo { get;  set; } = true;
        public bool GeneratePacketOrderNo { get;  set; } = true;
        public bool GenerateComeGetOrderNo { get;  set; } = true;
        public bool GenerateSelfServiceOrderNo { get;  set; } = true;
        public bool GenerateNamedServiceOrderNo { get;  set; } = true;
        public bool TrackStocks { get;  set; } = true;
    }
}
