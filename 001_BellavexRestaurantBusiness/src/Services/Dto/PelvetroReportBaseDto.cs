/*
 * Carries a report's id, name, type and category enums, and its deleted and template flags;
 * PelvetroReportWithBase64ContentDto extends it with content. SystemDefinedKey, PrintEndOfDay and
 * OrganizationId are nullable and can be left unset, unlike the other fields.
 */
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class PelvetroReportBaseDto
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int? SystemDefinedKey { get; set; }

        public ReportTypesEnum ReportTypeEnum { get; set; }

        public ReportCategoriesEnum ReportCategoryEnum { get; set; }

        public bool? PrintEndOfDay { get; set; }

        public bool Deleted { get; set; }

        public bool IsTemplate { get; set; }

        public int? OrganizationId { get; set; }
    }
}
