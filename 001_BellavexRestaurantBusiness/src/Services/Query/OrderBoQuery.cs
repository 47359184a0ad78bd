namespace Bellavex.Restaurant.Business.Services.Query {
    public class OrderBoQuery {
    }
}
