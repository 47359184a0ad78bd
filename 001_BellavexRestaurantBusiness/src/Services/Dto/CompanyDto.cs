/*
 * Company id and name, with its organizations as a list of key-value summaries.
 */
using System.Collections.Generic;
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class CompanyDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public List<OrganizationKeyValueDto> Organizations { get; set; }
    }
}
