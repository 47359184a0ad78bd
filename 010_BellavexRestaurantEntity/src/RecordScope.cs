namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Scope of a record (ids as in RecordScopeEnum).
    /// </summary>
    public class RecordScope : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Deleted { get; set; }
    }
}
