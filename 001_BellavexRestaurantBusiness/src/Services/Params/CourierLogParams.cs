/*
 * Holds an optional date window plus filters; either date may stay null, and Limit defaults to
 * 1000 unless set.
 */
using System;

namespace Bellavex.Restaurant.Business.Services.Params
{
    public class CourierLogParams
    {
        public DateTime? EndDate { get; set; }
        public DateTime? StartDate { get; set; }
        public int Limit { get; set; } = 1000;
        public int PaymentMethodId { get; set; }
        public bool IsOrderTransaction { get; set; }
    }
}
