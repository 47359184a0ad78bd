/*
 * A minimal organization reference with id, name and an optional Guid key, used as HeadOffice by
 * the organization views.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    

    public class OrganizationKeyValueDto 

    {

        public int Id { get; set; }
        public string Name { get; set; }

        public Guid? Key { get; set; }
    }
}
