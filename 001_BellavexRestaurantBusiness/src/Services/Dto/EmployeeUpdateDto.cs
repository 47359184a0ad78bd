/*
 * Employee profile update; setting Active to false ends the employee's sessions.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class EmployeeUpdateDto : UserUpdateDto {
        public bool Active { get; set; }
    }
}
