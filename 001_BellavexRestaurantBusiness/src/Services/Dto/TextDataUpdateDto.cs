/*
 * Changes a text entry's key, value and Deleted flag.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class TextDataUpdateDto
    {
        public string Key { get; set; }

        public string Value { get; set; }

        public bool Deleted { get; set; }
    }
}
