/*
 * Extends PaginationParams with report filters. Every filter except Id and Name is nullable, so
 * each can stay unset, which is distinct from false or zero. Id is a plain int and defaults to 0.
 */
using Bellavex.Restaurant.Data.Common;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services.Params;

public class PelvetroReportListAllParams : PaginationParams
{
    public int? SystemDefinedKey { get; set; }
    public int Id { get; set; }
    public string Name { get; set; }
    public ReportTypesEnum? ReportType { get; set; }
    public ReportCategoriesEnum? ReportCategory { get; set; }
    public bool? PrintEndOfDay { get; set; }
    public bool? Deleted { get; set; }
    public bool? IsTemplate { get; set; }
}
