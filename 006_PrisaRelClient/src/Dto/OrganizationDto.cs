/*
 * Holds one organization from GetOrganizations, including a default currency read from a nested
 * default_currency_unit object.
 */
using System;

namespace PrisaRel.Client.Dto;

public class OrganizationDto
{
    public int Id { get; set; }
    public string Name { get; set; }
    public DateTime CreateDate { get; set; }
    public DateTime? UpdateDate { get; set; }
    public int MainId { get; set; }
    public string WarehouseCode { get; set; }
    public bool IsBranch { get; set; }
    public string PermissionKey { get; set; }

    public CurrencyUnitDto DefaultCurrencyUnit { get;set; }
}
