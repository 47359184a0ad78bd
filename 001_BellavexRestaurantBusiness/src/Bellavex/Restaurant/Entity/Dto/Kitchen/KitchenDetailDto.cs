/*
 * Full view of a kitchen. It has id, name, active flag, create and update times, and the linked
 * monitors, printers and products as key-value DTO lists rather than bare ids.
 */
using System;
using System.Collections.Generic;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Entity.Dto.Kitchen
{
    public class KitchenDetailDto
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public DateTime CreateDate { get; set; }

        public DateTime UpdateDate { get; set; }

        public bool Active { get; set; }

        public List<MonitorKeyValueDto> Monitors { get; set; }

        public List<PrinterKeyValueDto> Printers { get; set; }

        public List<ProductKeyValueDto> Products { get; set; }
    }
}
