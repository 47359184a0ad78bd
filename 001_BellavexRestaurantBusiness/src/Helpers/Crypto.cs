namespace Bellavex.Restaurant.Business.Helpers {
    public class Crypto {
    }
}
