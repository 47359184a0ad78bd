namespace Bellavex.Restaurant.Business.Services {
    public class UserService {
    }
}
