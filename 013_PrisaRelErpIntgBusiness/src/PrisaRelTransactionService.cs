/*
 * Bridges a remote integration API and the local database. Each remote method builds a RequestDto
 * from the configured base URL, a fixed endpoint segment and the caller's token, query and
 * organization header. It hands that to ClientService and copies the returned Data and any failure
 * message into a fresh Result. The token from GetToken is what the other remote calls carry, and
 * the end-of-day ids they return select the transaction lists. Each database method opens and
 * disposes its own context; the write methods commit their transaction only after every step
 * succeeds, roll back on exceptions and dispose the transaction in finally.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using PrisaRel.Client;
using PrisaRel.Client.Dto;
using PrisaRel.Data;
using PrisaRel.Data.Domain;
using PrisaRel.ErpIntg.Business.Dto;
using PrisaRel.ErpIntg.Business.Params;
using PrisaRel.ErpIntg.Business.Results;
using PrisaRel.ErpIntg.Business.Utils;

namespace PrisaRel.ErpIntg.Business
{
    public class PrisaRelTransactionService
    {
        private readonly ClientService _clientService;
        private readonly PrisaRelDbContextFactory _factory;
        private readonly UserConfigParams _config;
        private const string API_URL = "http://localhost:5000/api/v1";
        private const string API_SEGMENT_LOGIN = "/Login";
        private const string API_SEGMENT_ORGANIZATION = "/Organization";
        private const string API_SEGMENT_ENDOFDAY = "/ErpIntegration/endofday";
        private const string API_SEGMENT_SALESTRANSACTIONS = "/ErpIntegration/sales-transaction";
        private const string API_SEGMENT_MATERIALTRANSACTIONS = "/ErpIntegration/material-transaction";
        private const string API_SEGMENT_PAYMENTTRANSACTİONS = "/ErpIntegration/payment-transaction";
        /// <summary>
        /// Built once in the constructor; maps between the four domain types and their DTOs in both
        /// directions.
        /// </summary>
        private readonly Mapper _mapper;
        /// <summary>
        /// Key handed to DecryptString in the constructor to turn the configured password into the
        /// one sent at login.
        /// </summary>
        public const string secretKey = "YOUR_SECRET_KEY";

        public PrisaRelTransactionService(ClientService clientService, PrisaRelDbContextFactory factory, UserConfigParams config)
        {
            _clientService = clientService;
            _factory = factory;
            _config = config;
            // The decrypted password is written back into the passed config object, so that object
            // belongs to this one service; running the constructor again on it would decrypt the
            // already decrypted value.
            _config.Password = EncryptionDecryption.DecryptString(secretKey, _config.Password);

            // ReverseMap adds the DTO-to-domain direction that AddRangeEndOfDay relies on when it
            // maps incoming lists.
            var configMapping = new MapperConfiguration(cfg =>
            {
                cfg.CreateMap<PrisaRel.Data.Domain.EndOfDay, EndOfDayDto>().ReverseMap();
                cfg.CreateMap<SalesTransactions, SalesTransactionsDto>().ReverseMap();
                cfg.CreateMap<MaterialTransactions, MaterialTransactionsDto>().ReverseMap();
                cfg.CreateMap<PaymentTransactions, PaymentTransactionsDto>().ReverseMap();
            });

            this._mapper = new Mapper(configMapping);            
        }

        /// <summary>
        /// Logs in with the configured user name, password, client id and ip. On failure Success is
        /// cleared and the client's message copied. Data is copied either way, so callers must
        /// check Success before using it. On success, Success keeps whatever value the new Result
        /// starts with.
        /// </summary>
        public async Task<Result<AuthenticationDto>> GetToken()
        {
            var result = new Result<AuthenticationDto>();

            var clientRequest = new RequestDto
            {
                Url = _config.API_URL,
                Endpoint = API_SEGMENT_LOGIN,
                JsonBody = new
                {
                    userNameOrMail = _config.Username,
                    password = _config.Password,
                    clientId = _config.ClientId,
                    ip = _config.Ip
                }
            };

            var token = await _clientService.GetToken(clientRequest);

            if(!token.Success)
            {
                result.Success = false;
                result.Message = token.Message;                
            }

            result.Data = token.Data;
            return result;
        }

        /// <summary>
        /// Same pattern as GetToken, but only the token is sent and the organization list comes
        /// back as ClientService delivers it.
        /// </summary>
        public async Task<Result<List<OrganizationDto>>> GetOrganizations(string token)
        {
            var result = new Result<List<OrganizationDto>>();

            var clientRequest = new RequestDto
            {
                Url = _config.API_URL,
                Endpoint = API_SEGMENT_ORGANIZATION,
                Token = token
            };

            var organizationResult = await _clientService.GetOrganizations(clientRequest);

            if (!organizationResult.Success)
            {
                result.Success = false;
                result.Message = organizationResult.Message;
            }

            result.Data = organizationResult.Data;
            return result;
        }

        /// <summary>
        /// Lists the end-of-day closings of one organization between two dates.
        /// </summary>
        public async Task<Result<List<EndOfDayDto>>> GetEndOfDays(GetEndOfDayParams prm)
        {
            var result = new Result<List<EndOfDayDto>>();

            var clientRequest = new RequestDto()
            {
                Url = _config.API_URL,
                Endpoint = API_SEGMENT_ENDOFDAY,
                Query = new
                {
                    startDate = prm.StartDate.ToString("yyyy-MM-dd"),
                    endDate = prm.EndDate.ToString("yyyy-MM-dd 23:59:59")
                },
                Header = new
                {
                    organizationId = prm.OrganizationId,
                },
                OrganizationId = prm.OrganizationId,
                Token = prm.Token
            };

            var endOfDays = await _clientService.GetEndOfDay(clientRequest);

            if(!endOfDays.Success)
            {
                result.Success = false;
                result.Message = endOfDays.Message;
            }

            result.Data = endOfDays.Data;
            return result;
        }

        /// <summary>
        /// Fetches the sales lines of one end-of-day, chosen by EndOfDayId in the query, for the
        /// organization given in the header.
        /// </summary>
        public async Task<Result<List<SalesTransactionsDto>>> GetSalesTransactions(GetTransactionsParams prm)
        {
            var result = new Result<List<SalesTransactionsDto>>();

            var clientRequest = new RequestDto
            {
                Url = _config.API_URL,
                Endpoint = API_SEGMENT_SALESTRANSACTIONS,
                Query = new
                {
                    endOfDayId = prm.EndOfDayId
                },
                Header = new
                {
                    organizationId = prm.OrganizationId,
                },
                Token = prm.Token,
                OrganizationId = prm.OrganizationId
            };

            var salesTransactions = await _clientService.GetSalesTransactions(clientRequest);

            if (!salesTransactions.Success)
            {
                result.Success = false;
                result.Message = salesTransactions.Message;
            }

            result.Data = salesTransactions.Data;
            return result;
        }

        /// <summary>
        /// Same request shape as GetSalesTransactions, sent to the material endpoint.
        /// </summary>
        public async Task<Result<List<MaterialTransactionsDto>>> GetMaterialTransactions(GetTransactionsParams prm)
        {
            var result = new Result<List<MaterialTransactionsDto>>();

            var clientRequest = new
                RequestDto
            {
                Url = _config.API_URL,
                Endpoint = API_SEGMENT_MATERIALTRANSACTIONS,
                Query = new
                {
                    endOfDayId = prm.EndOfDayId
                },
                Header = new
                {
                    organizationId = prm.OrganizationId,
                },
                OrganizationId = prm.OrganizationId,
                Token = prm.Token
            };

            var materialTransactions = await _clientService.GetMaterialTransactions(clientRequest);

            if (!materialTransactions.Success)
            {
                result.Success = false;
                result.Message = materialTransactions.Message;
            }

            result.Data = materialTransactions.Data;
            return result;
        }

        /// <summary>
        /// Same request shape as GetSalesTransactions, sent to the payment endpoint.
        /// </summary>
        public async Task<Result<List<PaymentTransactionsDto>>> GetPaymentTransactions(GetTransactionsParams prm)
        {
            var result = new Result<List<PaymentTransactionsDto>>();

            var clientRequest = new RequestDto
            {
                Url = _config.API_URL,
                Endpoint = API_SEGMENT_PAYMENTTRANSACTİONS,
                Query = new
                {
                    endOfDayId = prm.EndOfDayId
                },
                Header = new
                {
                    organizationId = prm.OrganizationId,
                },                
                Token = prm.Token,
                OrganizationId = prm.OrganizationId
                
            };

            var paymentTransactions = await _clientService.GetPaymentTransactions(clientRequest);

            if (!paymentTransactions.Success)
            {
                result.Success = false;
                result.Message = paymentTransactions.Message;
            }

            result.Data = paymentTransactions.Data;
            return result;
        }

        /// <summary>
        /// Returns the end-of-day with this id only while it is still unprocessed. A processed or
        /// missing record yields null Data without any failure flag, so null must be checked apart
        /// from Success.
        /// </summary>
        public async Task<Result<PrisaRel.Data.Domain.EndOfDay>> GetEndOfDayFromDb(int endOfDayId)
        {
            var result = new Result<PrisaRel.Data.Domain.EndOfDay>();

            // Ids of zero or below are rejected before any context is opened.
            if(endOfDayId <= 0)
            {
                result.Success = false;
                result.Message = "Hatalı EndOfDay Id";
                return result;
            }

            using (var context = _factory.CreateContext())
            {
                var data = await context.EndOfDays
                                        .Where(x => x.Id == endOfDayId && x.IsProcessed == false)
                                        .FirstOrDefaultAsync();

                result.Data = data;
                return result;
            }
        }

        /// <summary>
        /// Lists unprocessed closings for one organization, or every stored one when includeProcessed
        /// is set. There is no id check here, so zero or a negative value just yields an empty list.
        /// </summary>
        public async Task<Result<List<PrisaRel.Data.Domain.EndOfDay>>> GetAllEndOfDayFromDb(int organizationId, bool includeProcessed = false)
        {
            var result = new Result<List<PrisaRel.Data.Domain.EndOfDay>>();

            using (var context = _factory.CreateContext())
            {
                var data = await context.EndOfDays
                                        .Where(x => x.OrganizationId == organizationId && (includeProcessed || x.IsProcessed == false))
                                        .ToListAsync();

                result.Data = data;
                return result;
            }
        }

        /// <summary>
        /// Loads the stored sales lines of one end-of-day. The organization filter keeps out lines
        /// of another organization that carry the same end-of-day id. The material and payment
        /// versions below repeat this logic on their own tables.
        /// </summary>
        public async Task<Result<List<SalesTransactions>>> GetSalesTransactionsFromDb(int organizationId, int endOfDayId)
        {
            var result = new Result<List<SalesTransactions>>();

            if (endOfDayId <= 0)
            {
                result.Success = false;
                result.Message = "Hatalı EndOfDay Id";
                return result;
            }

            using (var context = _factory.CreateContext())
            {
                var data = await context.SalesTransactions
                                        .Where(x => x.EndOfDayId == endOfDayId && x.OrganizationId == organizationId)
                                        .ToListAsync();

                result.Data = data;
                return result;
            }
        }

        public async Task<Result<List<MaterialTransactions>>> GetMaterialTransactionsFromDb(int organizationId, int endOfDayId)
        {
            var result = new Result<List<MaterialTransactions>>();

            if (endOfDayId <= 0)
            {
                result.Success = false;
                result.Message = "Hatalı EndOfDay Id";
                return result;
            }

            using (var context = _factory.CreateContext())
            {
                var data = await context.MaterialTransactions
                                        .Where(x => x.EndOfDayId == endOfDayId && x.OrganizationId == organizationId)
                                        .ToListAsync();

                result.Data = data;
                return result;
            }
        }

        public async Task<Result<List<PaymentTransactions>>> GetPaymentTransactionsFromDb(int organizationId, int endOfDayId)
        {
            var result = new Result<List<PaymentTransactions>>();

            if (endOfDayId <= 0)
            {
                result.Success = false;
                result.Message = "Hatalı EndOfDay Id";
                return result;
            }

            using (var context = _factory.CreateContext())
            {
                var data = await context.PaymentTransactions
                                        .Where(x => x.EndOfDayId == endOfDayId && x.OrganizationId == organizationId)
                                        .ToListAsync();

                result.Data = data;
                return result;
            }
        }

        /// <summary>
        /// Opens a short-lived context only to ask whether the database is reachable, and disposes
        /// it right after.
        /// </summary>
        public async Task<bool> CheckConnect()
        {
            using (var _context = _factory.CreateContext())
            {
                return await _context.Database.CanConnectAsync();
            }
        }

        /// <summary>
        /// Stores a single end-of-day record inside a transaction. Only the DTO's EndOfDay is
        /// written; its transaction lists are not touched here.
        /// </summary>
        public async Task<Result<bool>> AddEndOfDay(AddEndOfDayDto addEndOfDayDto)
        {
            using var context = _factory.CreateContext();

            var transactionWrapper = context.BeginTransactionWrapper();
            var result = new Result<bool>();

            try
            {
                if (addEndOfDayDto.EndOfDay != null)
                {
                    result.Data = await context.AddAsyncExt(addEndOfDayDto.EndOfDay);
                }

                // With a null EndOfDay nothing is added, so this test sees the Data the new Result
                // started with. Returning here skips Commit and leaves cleanup to finally.
                if (!result.Data)
                {
                    result.Success = false;
                    return result;
                }

                transactionWrapper.Commit();

                result.Success = true;
                return result;
            }
            catch
            {
                // Any exception rolls back, and the returned message is fixed text that leaves out
                // the exception detail.
                transactionWrapper.Rollback();

                result.Success = false;
                result.Message = "Veritabanı Kayıt İşleminde Hata!";
                return result;
            }
            finally
            {
                // Runs on every path, including the early return above, so the transaction is
                // disposed each time.
                transactionWrapper.DisposeTransaction();
            }
        }

        /// <summary>
        /// Stores a whole batch from the remote API in one transaction: end-of-days plus their
        /// sales, material and payment lines. The caller's organization id overwrites whatever
        /// organization the mapped records carried.
        /// </summary>
        public async Task<Result<bool>> AddRangeEndOfDay(int organizationId, AddRangeEndOfDayDto addRangeEndOfDayDto)
        {
            using var context = _factory.CreateContext();

            var transactionWrapper = context.BeginTransactionWrapper();
            var result = new Result<bool>();

            try
            {
                // Only a null DTO is rejected here; empty or null inner lists pass this check.
                if (!ProcessCheckManager.CheckDataError(addRangeEndOfDayDto))
                {
                    result.Success = false;
                    result.Message = "Hatalı Veri";
                    return result;

                }

                // Each DTO list is mapped to new domain objects with the mapper built in the
                // constructor.
                var endOfDay = _mapper.Map<List<PrisaRel.Data.Domain.EndOfDay>>(addRangeEndOfDayDto.EndOfDay);
                var sales = _mapper.Map<List<SalesTransactions>>(addRangeEndOfDayDto.salesTransactionsDtos);
                var material = _mapper.Map<List<MaterialTransactions>>(addRangeEndOfDayDto.materialTransactionsDtos);
                var payment = _mapper.Map<List<PaymentTransactions>>(addRangeEndOfDayDto.paymentTransactionsDtos); 

                endOfDay.ForEach(x =>
                {
                    x.OrganizationId = organizationId;
                });
                sales.ForEach(x =>
                {
                    x.OrganizationId = organizationId;
                });
                material.ForEach(x =>
                {
                    x.OrganizationId = organizationId;
                }); ;
                payment.ForEach(x =>
                {
                    x.OrganizationId = organizationId;
                });

                // Collects one flag per add that is actually attempted.
                List<bool> checkAddResults = new();

                // Empty lists add no flag. If all four are empty, the list stays empty,
                // CheckBoolList returns true and an empty transaction is committed. Transaction
                // lines are added before their end-of-day records.
                if (sales.Count > 0)
                {
                    checkAddResults.Add(await context.AddRangeAsyncExt(sales));
                }
                if (material.Count > 0)
                {
                    checkAddResults.Add(await context.AddRangeAsyncExt(material));
                }
                if (payment.Count > 0)
                {
                    checkAddResults.Add(await context.AddRangeAsyncExt(payment));
                }
                if (endOfDay.Count > 0)
                {
                    checkAddResults.Add(await context.AddRangeAsyncExt(endOfDay));
                }

                // One false from any add aborts before Commit.
                if (!ProcessCheckManager.CheckBoolList(checkAddResults))
                {
                    result.Success = false;
                    result.Message = "Veritabanı Kaydı Başarısız";
                    return result;
                }

                // Reached only when every attempted add returned true.
                transactionWrapper.Commit();
                result.Success = true;
                return result;
            }
            catch (Exception ex)
            {
                transactionWrapper.Rollback();
                result.Success = false;
                // The inner exception's message comes first, since database errors raised through
                // EF Core usually carry the provider's detail there.
                result.Message = ex.InnerException?.Message ?? ex.Message ?? "";
                return result;
            }
            finally
            {
                transactionWrapper.DisposeTransaction();
            }
        }

        /// <summary>
        /// Marks one end-of-day of an organization as processed. Only an unprocessed record
        /// matching both ids qualifies, so a second call for the same id fails.
        /// </summary>
        public async Task<Result<bool>> UpdateProcessEndOfDay(int organizationId, int endOfDayId)
        {
            var result = new Result<bool>();

            if (organizationId <= 0 || endOfDayId <= 0)
            {
                result.Success = false;
                result.Message = "EndOfDay Process İşleminde Parametre Hatası!";
                return result;
            }

            using var context = _factory.CreateContext();

            var transactionWrapper = context.BeginTransactionWrapper();

            try
            {
                // The lookup runs inside the open transaction.
                var data = await context.EndOfDays
                                        .FirstOrDefaultAsync(x => x.OrganizationId == organizationId
                                                                  && x.Id == endOfDayId
                                                                  && x.IsProcessed == false);

                // Null here means no match or a record that is already processed.
                if (!ProcessCheckManager.CheckDataError(data))
                {
                    result.Success = false;
                    result.Message = "EndOfDay Process İşleminde Hata!";
                    return result;
                }

                // The flag is set on the tracked entity before UpdateAsyncExt writes it. If that
                // call returns false, the method returns without Commit.
                data.IsProcessed = true;

                if (!await context.UpdateAsyncExt(data))
                {
                    result.Success = false;
                    result.Message = "EndOfDay Process İşleminde Hata!";
                    return result;
                }

                transactionWrapper.Commit();

                result.Success = true;
                return result;
            }
            catch (Exception ex)
            {
                // Unlike AddEndOfDay, the exception message is appended to the returned text.
                transactionWrapper.Rollback();
                result.Success = false;
                result.Message = "EndOfDay Process İşleminde Hata! Error: " + ex.Message;

                return result;
            }
            finally
            {
                transactionWrapper.DisposeTransaction();
            }
        }
    }
}
