/*
 * Carries the fields for creating a packet order: employee, note, optional delivery date, optional
 * customer and address ids, and inline customer name, phone and address parts with coordinates.
 * CourierId, EndOfDayId, OrderSourceId and PaymentPreferenceId are plain ints, so any left unset
 * arrive as 0.
 */
namespace Bellavex.Restaurant.Business.Services.Dto;

public class OrderPacketCreateDto
{
    public int EmployeeId { get; set; }
    public string Note { get; set; }
    public DateTime? DeliveryDate { get; set; }
    public int? CustomerId { get; set; }
    public int? AddressId { get; set; }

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
