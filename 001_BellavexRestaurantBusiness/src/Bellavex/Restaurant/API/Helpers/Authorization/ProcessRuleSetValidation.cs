using System;
using System.Linq;
using Microsoft.AspNetCore.Identity;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.API.Helpers.Authorization
{
    /// <summary>
    /// Role names passed in must be RoleScoreEnum member names. Enum.Parse throws ArgumentException
    /// for any other string.
    /// </summary>
    public class ProcessRuleSetValidation
    {
        private readonly RoleManager<Role> _roleManager;
        public ProcessRuleSetValidation(RoleManager<Role> roleManager)
        {
            _roleManager = roleManager;
        }

        /// <summary>
        /// Admins are not allowed to edit other store admins. This is because store admins have different layers.
        /// Brand-based store administrators are administrators who should be able to edit store-based administrators.
        /// </summary>
        public bool UserEditRuleSet(int userId, string role, int requestUserId)
        {
            if (role == "CentralOfficeAdmin" || userId == requestUserId)
            {
                return true;
            }

            return (role == "BranchOfficeAdmin" || role == "Admin") && AdminEditRuleSet(userId, role);
        }

        public bool UserEditAuthorityRuleSet(int userId, string role, int requestUserId)
        {
            // This is checked before the CentralOfficeAdmin rule, so nobody can change their own
            // authority.
            if (userId == requestUserId)
            {
                return false;
            }

            if (role == "CentralOfficeAdmin")
            {
                return true;
            }

            return (role == "BranchOfficeAdmin" || role == "Admin") && AdminEditRuleSet(userId, role);
        }


        /// <summary>
        /// A brand admin who is not an administrator of the system should not edit brand administrators.
        /// A store administrator who is not an administrator of the system should not edit store administrators.
        /// </summary>
        public bool AdminEditRuleSet(int userId, string role)
        {
            // This is the RoleScore of the target user's role, or 0 when the user has no role.
            var roleResult = _roleManager.Roles
                .Where(x => x.Users.Any(y => y.UserId == userId))
                .Select(x => x.RoleScore).FirstOrDefault();

            // Editing needs the acting role's score strictly above the target's, so scores of 3
            // and 3 refuse.
            if (roleResult >= (int)Enum.Parse(typeof(RoleScoreEnum), role))
            {
                return false;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// Restrictions that the administrators will put on new users while adding new users.
        /// </summary>
        public bool AdminAddRuleSet(string role, int roleId)
        {
            if (role == "CentralOfficeAdmin")
            {
                return true;
            }

            if (role == "BranchOfficeAdmin" || role == "Admin")
            {
                // Admins may add a role scoring equal to their own, while the other roles below
                // need a strictly higher score. An unknown roleId scores 0.
                return (int)Enum.Parse(typeof(RoleScoreEnum), role) >= _roleManager.Roles
                    .Where(x => x.Id == roleId)
                    .Select(x => x.RoleScore).FirstOrDefault();
            }

            var roleResult = _roleManager.Roles
                .Where(x => x.Id == roleId)
                .Select(x => x.RoleScore).FirstOrDefault();


            if ((int)Enum.Parse(typeof(RoleScoreEnum), role) > roleResult)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
    }
}
