/*
 * Pairs an identifier of any type with a free-text note.
 */
namespace Bellavex.Restaurant.Business.Services
{
    public class IdNoteDto<T>
    {
        public T Id { get; set; }
        public string Note { get; set; }
    }
}
