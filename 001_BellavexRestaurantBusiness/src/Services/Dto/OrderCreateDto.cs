/*
 * Carries the fields needed to create an order of any type: staff, customer, table, address,
 * courier and payment preference values. OrderTypeId is the single stored type value.
 * OrderTypeEnum reads and writes it through casts, and ReportType derives a receipt type from that
 * enum on each read. Table, customer and address ids are nullable, while CourierId, EndOfDayId and
 * PaymentPreferenceId are plain ints that read 0 when unset.
 */
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class OrderCreateDto
    {
        public int EmployeeId { get; set; }
        public string Note { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int? ChairCount { get; set; }
        public int? CustomerId { get; set; }
        public int? AddressId { get; set; }
        public int? TableId { get; set; }

        public int OrderTypeId { get; set; }
        public int? TableGroupId { get; set; }

        /// <summary>
        /// Shares storage with OrderTypeId, so setting either one changes both. The cast does no
        /// range check, so any int round-trips even when no enum member matches it.
        /// </summary>
        public OrderTypeEnums OrderTypeEnum
        {
            get => (OrderTypeEnums)OrderTypeId;
            set => OrderTypeId = (int)value;
        }

        /// <summary>
        /// Maps the order type to the report it prints on.
        /// </summary>
        public ReportTypesEnum ReportType
        {
            get
            {
                switch (OrderTypeEnum)
                {
                    case OrderTypeEnums.Packet:
                        return ReportTypesEnum.PacketReceipt;
                    case OrderTypeEnums.Serve:
                        return ReportTypesEnum.PaymentReceipt;
                    case OrderTypeEnums.ComeGetIt:
                        return ReportTypesEnum.ComeGetReceipt;
                    case OrderTypeEnums.SelfService:
                        return ReportTypesEnum.SelfServiceReceipt;
                    case OrderTypeEnums.NamedService:
                        return ReportTypesEnum.NamedServiceReceipt;
                    default:
                        // Any type outside the five listed cases, including an int with no
                        // matching member, makes reading ReportType throw instead of falling back
                        // to a default report.
                        throw new ArgumentOutOfRangeException(nameof(OrderTypeEnum), OrderTypeEnum, null);
                }
            }
        }

        public int OrderSourceId { get; set; }

        public string CustomerName { get; set; }
        public string CustomerLastName { get; set; }
        public int CourierId { get; set; }
        public string Country { get; set; }
        public string Province { get; set; }
        public string District { get; set; }
        public string GeneralAddress { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public int EndOfDayId { get; set; }
        public string CustomerPhoneNumber { get; set; }
        public int PaymentPreferenceId { get; set; }
    }
}
