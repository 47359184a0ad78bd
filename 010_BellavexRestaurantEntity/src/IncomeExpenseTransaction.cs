/*
 * Records an amount of money entered during an end-of-day period, with a description, transaction
 * and creation dates, and the creating user.
 */
using System;

namespace Bellavex.Restaurant.Entity
{
    public class IncomeExpenseTransaction : IEntityWithIntKey
    {
        public int Id { get; set; }
        public decimal Amount { get; set; }

        /// <summary>
        /// New instances default to Income, so an expense must set Multiplier explicitly.
        /// </summary>
        public Enums.MoneyTransMultipliers Multiplier { get; set; } = Enums.MoneyTransMultipliers.Income;

        public string Description { get; set; }

        public int EndOfDayId { get; set; }
        public EndOfDay EndOfDay { get; set; }

        public DateTime CreatedOn { get; set; }
        public DateTime TransDate { get; set; }

        public int CreatedByUserId { get; set; }
        public User CreatedByUser { get; set; }
    }
}
