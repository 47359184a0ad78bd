/*
 * A short product reference with id, name, display order and a nullable TrackStock flag.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    

    public class ProductKeyValueDto 
    {


        public int Id { get; set; }
        public string Name { get; set; }
        public int DisplayOrder { get; set; }

        public bool? TrackStock { get; set; }


    }
}
