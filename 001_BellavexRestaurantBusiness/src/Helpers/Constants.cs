namespace Bellavex.Restaurant.Business.Helpers {
    public static class Constants {
    }
}
