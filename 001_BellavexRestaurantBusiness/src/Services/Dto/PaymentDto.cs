/*
 * Groups the payment shapes: a create body, a read view with resolved type, method and tool names,
 * payment types with per-language translations, and an update body. Only the create and read
 * shapes carry PaymentToolId, which is nullable in both; the update body has no tool field.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    

    public class PaymentCreateDto 
    {
        public int PaymentTypeId { get; set; }
        public int PaymentMethodId { get; set; }
        public int? PaymentToolId { get; set; }
        public decimal Price { get; set; }
    }

    public class PaymentDto 
    {
        public int Id { get; set; }
        public decimal Price { get; set; }
        /// <summary>
        /// The currency arrives as a display string, not as an id or a CurrencyUnitDto.
        /// </summary>
        public string CurrencyUnit { get; set; }
        public int PaymentTypeId { get; set; }
        public string PaymentTypeName { get; set; }
        public int PaymentMethodId { get; set; }
        public string PaymentMethodName { get; set; }
        public int? PaymentToolId { get; set; }
        public string PaymentToolName { get; set; }
        public DateTime CreateDate { get; set; }


    }

    public class PaymentTypeDto 
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public List<PaymentTypeTranslateDto> Translates { get; set; }
       
    }
 
    public class PaymentTypeTranslateDto 
    {
        public int Id { get; set; }
        /// <summary>
        /// The translated name for the Language given alongside it.
        /// </summary>
        public string Translate { get; set; }
        public LanguageDto Language { get; set; }
    }

    public class PaymentUpdateDto 
    {

        public int PaymentTypeId { get; set; }
        public int PaymentMethodId { get; set; }
        public decimal Price { get; set; }
    }
    
}
