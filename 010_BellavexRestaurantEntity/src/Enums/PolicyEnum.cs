namespace Bellavex.Restaurant.Entity.Enums {
    /// <summary>
    /// No explicit values, so members number from 0 in order; inserting one shifts every later
    /// number.
    /// </summary>
    public enum PolicyEnum {
        CENTRAL_ADMIN_POLICY,
        CENTRAL_BRANCH_ADMIN_POLICY,
        ADMIN_GROUP_POLICY,
        ADMIN_GROUP_CASHIER_POLICY,
        ADMIN_GROUP_WAITER_POLICY,
        ADMIN_GROUP_COURIER_POLICY,
        ADMIN_GROUP_CUSTOMER_POLICY,
        ADMIN_GROUP_STAFF_GROUP_POLICY,
        ADMIN_GROUP_CASHIER_WAITER_POLICY,
        ALL_USER_POLICY,
        REFRESH_TOKEN_POLICY
    }
}
