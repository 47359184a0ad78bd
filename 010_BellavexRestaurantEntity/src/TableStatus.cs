namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Lookup row of a table state (ids as in TableStatusEnums).
    /// </summary>
    public class TableStatus : IEntityWithIntKey
    {
        public int Id { get; set; }
        public string Status { get; set; }
    }
}
