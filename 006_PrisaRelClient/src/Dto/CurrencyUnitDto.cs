/*
 * Holds a currency unit that OrganizationDto nests as its default currency.
 */
namespace PrisaRel.Client.Dto;

public class CurrencyUnitDto
{
    public int Id { get; set; }
    public string? Name { get; set; }
    public string? Code { get; set; }
}
