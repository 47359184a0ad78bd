using PrisaRel.Client.Dto;

namespace PrisaRel.ErpIntg.Business.Dto
{
    /// <summary>
    /// Closed days and their lines, as fetched from the API, to store in the local database in one go.
    /// </summary>
    public class AddRangeEndOfDayDto
    {
        public List<EndOfDayDto> EndOfDay { get; set; }
        public List<SalesTransactionsDto> salesTransactionsDtos { get; set; }
        public List<MaterialTransactionsDto> materialTransactionsDtos { get; set; }
        public List<PaymentTransactionsDto> paymentTransactionsDtos { get; set; }
    }
}
