namespace Bellavex.Restaurant.Business.Validation
{
    /// <summary>
    /// Record id bounds for validators: ids are identity values, so a valid one is greater than ZERO.
    /// </summary>
    public static class RecordConstansDefinitions
    {
        public const int ZERO = 0;
    }
}
