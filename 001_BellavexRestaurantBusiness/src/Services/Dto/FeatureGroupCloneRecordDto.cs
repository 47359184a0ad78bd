/*
 * Pairs one organization summary with one feature group summary named Clones.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class FeatureGroupCloneRecordDto {
        public OrganizationKeyValueDto Organization { get; set; }
        public FeatureGroupKeyValueDto Clones { get; set; }
    }
}
