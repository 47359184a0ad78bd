namespace Bellavex.Restaurant.Entity;

/// <summary>
/// Permission flags for one waiter; each bool turns on one action the waiter may take, and the
/// record links to its user through UserId.
/// </summary>
public class WaiterDetail : IEntityWithIntKey
{
    public int Id { get; set; }

    /// <summary>
    /// Garson Yetkilerinden Adisyon Sİleme
    /// </summary>
    public bool OrderDelete { get; set; }

    /// <summary>
    /// Garson Yetkilerinden Adisyon Detayı Sİleme
    /// </summary>
    public bool OrderProductDelete { get; set; }

    /// <summary>
    /// Garson Yetkilerinden Ürünü İkram Etme
    /// </summary>
    public bool OrderProductFree { get; set; }

    /// <summary>
    /// Garson Yetkilerinden Gün Sonu Yapma
    /// </summary>
    public bool EndOfDayAction { get; set; }

    /// <summary>
    /// Garson Yetkilerinden Masa Taşıma
    /// </summary>
    public bool OrderTransfer { get; set; }

    /// <summary>
    /// Garson Yetkilerinden Adisyon Yazdırma
    /// </summary>
    public bool OrderPrint { get; set; }

    /// <summary>
    /// Foreign key to the owning user; User is the navigation and may be null when not loaded.
    /// </summary>
    public int UserId { get; set; }
    public User? User { get; set; }

    public WaiterDetail()
    {

    }
}
