namespace Bellavex.Restaurant.Entity.Enums {
    /// <summary>
    /// The numbers run M, MS, S, so MS sits between the two single scopes.
    /// </summary>
    public enum RecordScopeEnum
    {
        // M=Merkez; S=Şube; MS=Merkez & Şube
        M = 1,
        MS = 2,
        S = 3,
    }
}
