/*
 * One recipe line: the material, a measure unit held apart from the material reference, and a
 * decimal quantity, with create and update timestamps.
 */
using System;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class ServingRecipeItemDto
    {
        public int Id { get; set; }

        public MaterialKeyValueDto Material { get; set; }

        public MeasureUnitKeyValueDto MeasureUnit { get; set; }


        public decimal Quantity { get; set; }


        public DateTime CreateDate { get; set; }

        public DateTime UpdateDate { get; set; }
    }
}
