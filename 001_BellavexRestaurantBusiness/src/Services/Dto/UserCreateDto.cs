namespace Bellavex.Restaurant.Business.Services.Dto {
    /// <summary>
    /// EmployeeCreateDto plus ManageOrganizationIds, needed only for a branch office admin.
    /// </summary>
    public class UserCreateDto : EmployeeCreateDto {
        public int[] ManageOrganizationIds { get; set; }
    }
}
