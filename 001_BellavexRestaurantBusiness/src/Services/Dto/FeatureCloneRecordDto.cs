/*
 * Pairs one organization summary with one feature summary named Clones.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class FeatureCloneRecordDto {
        public OrganizationKeyValueDto Organization { get; set; }
        public FeatureKeyValueDto Clones { get; set; }
    }
}
