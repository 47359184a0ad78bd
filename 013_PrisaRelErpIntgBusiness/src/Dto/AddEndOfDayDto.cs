using PrisaRel.Client.Dto;
using PrisaRel.Data.Domain;

namespace PrisaRel.ErpIntg.Business.Dto
{
    /// <summary>
    /// One closed day to store in the local database, with its lines as fetched from the API.
    /// </summary>
    public class AddEndOfDayDto
    {
        public EndOfDay EndOfDay { get; set; }
        public List<SalesTransactionsDto> salesTransactionsDtos { get; set; }
        public List<MaterialTransactionsDto> materialTransactionsDtos { get; set; }
        public List<PaymentTransactionsDto> paymentTransactionsDtos { get; set; }
    }
}
