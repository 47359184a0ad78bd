/*
 * Writes a closed end-of-day period's payment and material data into the database behind
 * GalvaTiaContext as vouchers, stock receipts and their ledger transaction rows, all built as raw
 * SQL INSERT statements. CommitEndOfDayDataToBellavex is the entry point: it opens one context and
 * one transaction, runs bellavexGenelFisOlustur for payments and then AddStockReceipt for
 * materials, and marks the end-of-day as processed through PrisaRelTransactionService before it
 * commits. Both builders take the next receipt id from GetTableMaxValue, turn ERP codes into ids
 * with GetIDQuery, and number ledger lines per card and date with GetTransMaxItem. Each row is
 * gathered as a list of SqlParameter through AddParams and written by InsertTable, which takes the
 * column list from the parameter names. Company and period ids come from the injected
 * UserConfigParams.
 */
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using GalvaTia.Data;
using GalvaTia.Data.Domain;
using PrisaRel.Data.Domain;
using System.Collections;
using PrisaRel.ErpIntg.Business.Params;
using PrisaRel.ErpIntg.Business.Results;

namespace PrisaRel.ErpIntg.Business
{
    /// <summary>
    /// Keeps no per-call state. Each public entry point creates its own context from the factory,
    /// while the insert and lookup helpers take the caller's context so that they run inside the
    /// caller's transaction.
    /// </summary>
    public class GalvaTiaService
    {
        /// <summary>
        /// Supplies CompanyID and CPeriodID. GetTransMaxItem reads them from here and does not take
        /// them as arguments, so its item numbers are always counted within the configured company
        /// and period.
        /// </summary>
        private readonly UserConfigParams _config;
        /// <summary>
        /// Creates a new GalvaTiaContext for each public call, and the `using` declaration in that
        /// call disposes it.
        /// </summary>
        private readonly IDbContextFactory<GalvaTiaContext> _factory;
        /// <summary>
        /// Called only after both inserts succeed, to mark the end-of-day as processed before the
        /// commit.
        /// </summary>
        private readonly PrisaRelTransactionService _prisaRelTransactionService;
        public GalvaTiaService(UserConfigParams config,IDbContextFactory<GalvaTiaContext> factory,
            PrisaRelTransactionService prisaRelTransactionService)
        {
            _config = config;
            _factory = factory;
            _prisaRelTransactionService = prisaRelTransactionService;
        }
        /// <summary>
        /// Opens a context of its own only to run CanConnectAsync. It doesn't touch any
        /// transaction.
        /// </summary>
        public async Task<bool> CheckConnect()
        {
            using var _context = _factory.CreateDbContext();
            return await _context.Database.CanConnectAsync();
        }
        /// <summary>
        /// On success the result comes back untouched, so Success and Data keep whatever defaults
        /// Result&lt;bool&gt; sets. Every failure comes back as Success false with the message of
        /// the first error; none is thrown to the caller.
        /// </summary>
        public async Task<Result<bool>> CommitEndOfDayDataToBellavex(EndOfDay endOfDay, List<MaterialTransactions> materialTransactions, List<PaymentTransactions> paymentTransactions, string wareHouseCode, string currCode)
        {
            var result = new Result<bool>();
            using var _context = _factory.CreateDbContext();
            // Every insert below goes through this one context, so all of them share this
            // transaction and are committed or rolled back together.
            var transactionWrapper = _context.BeginTransactionWrapper();
            try
            {
                if (paymentTransactions != null)
                {
                    // An empty list is skipped the same way as null, so no voucher header is
                    // written without at least one line. bellavexGenelFisOlustur also depends on
                    // this, because it reads Data.FirstOrDefault() without a null check.
                    if (paymentTransactions?.Count > 0)
                    {
                        // Payments are written before materials. The builder reports failure as a
                        // Result rather than an exception.
                        var resultPayment = bellavexGenelFisOlustur(endOfDay, paymentTransactions,currCode,_context);
                        if (!resultPayment.Success)
                        {
                            // Turning a failed result into an exception sends it down the one
                            // rollback path in the catch block.
                            throw new Exception(resultPayment.Message);
                        }
                    }
                }
                if (materialTransactions != null)
                {
                    if (materialTransactions?.Count > 0)
                    {
                        // If this fails after the payment voucher was written, the rollback in the
                        // catch block also removes the payment rows inserted above.
                        var AddStockReceiptResult = AddStockReceipt(endOfDay, materialTransactions, wareHouseCode, currCode, _context);
                        if (!AddStockReceiptResult.Success)
                        {
                            throw new Exception(AddStockReceiptResult.Message);
                        }
                    }
                }

                // Reached only when both inserts succeeded or were skipped. If this call reports
                // failure, the method returns before Commit, so the rows above are not committed,
                // and the finally block still disposes the transaction.
                var updateEndOfDayResult = await _prisaRelTransactionService.UpdateProcessEndOfDay(endOfDay.OrganizationId,endOfDay.Id);
                if (!updateEndOfDayResult.Success)
                {
                    result.Success = false;
                    result.Message = updateEndOfDayResult.Message;
                    return result;
                }

                // Commit is reached only when all three steps succeeded.
                transactionWrapper.Commit();
                return result;
            }
            catch (Exception ex)
            {
                // Undoes every row written through this context since BeginTransactionWrapper. The
                // exception's message becomes Result.Message.
                transactionWrapper.Rollback();
                result.Success = false;
                result.Message = ex.Message;
                return result;
            }
            finally
            {
                // Runs on every path, including the early return after a failed end-of-day update.
                transactionWrapper.DisposeTransaction();
            }

        }
        /// <summary>
        /// Looks up an id on a context of its own, using the configured company. A missing record
        /// also gives 0 but leaves Success untouched, so a caller must check Success to tell an
        /// error from a record that wasn't found.
        /// </summary>
        public Result<int> GetID(string tblname, string erpCode)
        {
            var results = new Result<int>();
            using var _context = _factory.CreateDbContext();
            try
            {
                results.Data = GetIDQuery(tblname,_config.CompanyID, erpCode,_context);
                return results;
            }
            catch (Exception ex)
            {
                results.Success = false;
                results.Message = ex.Message;
                results.Data = 0;
                return results;
            }
        }
        public void AddParams(ArrayList SqlParams, string ParameterName, object? Value)
        {
            if (Value == null)
            {
                Value = "";
            }
            // Because of the null check above, null is never sent as DBNull; it goes to SQL as an
            // empty string.
            if (Value.ToString() == "")
            {
                Value = "";
            }
            // A value whose text is exactly "Infinity" is sent as the integer 0.
            if (Value.ToString() == "Infinity")
            {
                Value = 0;
            }
            var add = false;
            var Param_ = new SqlParameter();
            // The foreach casts each element to SqlParameter, so the list must hold nothing else,
            // or the cast throws InvalidCastException.
            foreach (SqlParameter item in SqlParams)
            {
                if (item.ParameterName == "@" + ParameterName)
                {
                    Param_ = item;
                    add = true;
                    break;
                }
            }
            // For an existing entry this overwrites the object already in the list, so the
            // column's place in the INSERT stays the same.
            Param_.ParameterName = "@" + ParameterName;
            Param_.Value = Value;
            if (!add)
            {
                // New names are appended, so the order of the first AddParams calls sets the
                // column order in InsertTable.
                SqlParams.Add(Param_);
            }
        }

        /// <summary>
        /// Maps the CASHTRANS fields one to one onto CASHTRANS columns and inserts them through the
        /// caller's context, so the row joins the caller's transaction.
        /// </summary>
        public void AddCashTrans(CASHTRANS CashTrans_, GalvaTiaContext _context)
        {
            ArrayList SqlParams = new ArrayList();
            AddParams(SqlParams, "COMPANYID", CashTrans_.COMPANYID);
            AddParams(SqlParams, "CPERIODID", CashTrans_.CPERIODID);
            AddParams(SqlParams, "CASHID", CashTrans_.CASHID);
            AddParams(SqlParams, "ACTID", CashTrans_.ACTID);
            AddParams(SqlParams, "BANKID", CashTrans_.BANKID);
            AddParams(SqlParams, "TRANSDATE", CashTrans_.TRANSDATE);
            AddParams(SqlParams, "ITEMNO", CashTrans_.ITEMNO);
            AddParams(SqlParams, "TRANSTYPE", CashTrans_.TRANSTYPE);
            AddParams(SqlParams, "DESCRIPTION", CashTrans_.DESCRIPTION);
            AddParams(SqlParams, "ROOTRECEIPTNO", CashTrans_.ROOTRECEIPTNO);
            AddParams(SqlParams, "ROOTRECEIPTITEMNO", CashTrans_.ROOTRECEIPTITEMNO);
            AddParams(SqlParams, "ROOT", CashTrans_.ROOT);
            AddParams(SqlParams, "ROOTID", CashTrans_.ROOTID);
            AddParams(SqlParams, "DEBIT", CashTrans_.DEBIT);
            AddParams(SqlParams, "CREDIT", CashTrans_.CREDIT);
            AddParams(SqlParams, "CURRDEBIT", CashTrans_.CURRDEBIT);
            AddParams(SqlParams, "CURRCREDIT", CashTrans_.CURRCREDIT);
            AddParams(SqlParams, "CURRCODE", CashTrans_.CURRCODE);
            AddParams(SqlParams, "CURREXC", CashTrans_.CURREXC);
            AddParams(SqlParams, "CURRDATE", CashTrans_.CURRDATE);
            AddParams(SqlParams, "CURRCODETRANS", CashTrans_.CURRCODETRANS);
            InsertTable("CASHTRANS", SqlParams,_context);
        }
        /// <summary>
        /// Same pattern as AddCashTrans for ACTTRANS, except that INSERTDATE is not taken from the
        /// entity.
        /// </summary>
        private void AddActTrans(ACTTRANS ActTrans_, GalvaTiaContext _context)
        {
            ArrayList SqlParams = new ArrayList();
            AddParams(SqlParams, "COMPANYID", ActTrans_.COMPANYID);
            AddParams(SqlParams, "CPERIODID", ActTrans_.CPERIODID);
            AddParams(SqlParams, "ACTID", ActTrans_.ACTID);
            AddParams(SqlParams, "TRANSDATE", ActTrans_.TRANSDATE);
            AddParams(SqlParams, "ITEMNO", ActTrans_.ITEMNO);
            AddParams(SqlParams, "TRANSTYPE", ActTrans_.TRANSTYPE);
            AddParams(SqlParams, "DESCRIPTION", ActTrans_.DESCRIPTION);
            AddParams(SqlParams, "EMPLOYEEID", ActTrans_.EMPLOYEEID);
            AddParams(SqlParams, "ROOT", ActTrans_.ROOT);
            AddParams(SqlParams, "ROOTID", ActTrans_.ROOTID);
            AddParams(SqlParams, "ROOTRECEIPTNO", ActTrans_.ROOTRECEIPTNO);
            AddParams(SqlParams, "ROOTRECEIPTITEMNO", ActTrans_.ROOTRECEIPTITEMNO);
            AddParams(SqlParams, "DEBIT", ActTrans_.DEBIT);
            AddParams(SqlParams, "CREDIT", ActTrans_.CREDIT);
            AddParams(SqlParams, "CURRDEBIT", ActTrans_.CURRDEBIT);
            AddParams(SqlParams, "CURRCREDIT", ActTrans_.CURRCREDIT);
            AddParams(SqlParams, "CURRCODE", ActTrans_.CURRCODE);
            AddParams(SqlParams, "CURREXC", ActTrans_.CURREXC);
            AddParams(SqlParams, "CURRDATE", ActTrans_.CURRDATE);
            // DateTime.Now.Date stores today's date with the time cut off to midnight.
            AddParams(SqlParams, "INSERTDATE", DateTime.Now.Date);
            AddParams(SqlParams, "DUEDATE", ActTrans_.DUEDATE);
            InsertTable("ACTTRANS", SqlParams,_context);
        }
        /// <summary>
        /// Inserts one STOCKTRANS row from the entity through the caller's context and transaction.
        /// </summary>
        private void AddStockTrans(STOCKTRANS StockTrans_, GalvaTiaContext _context)
        {
            ArrayList SqlParams = new ArrayList();
            AddParams(SqlParams, "COMPANYID", StockTrans_.COMPANYID);
            AddParams(SqlParams, "CPERIODID", StockTrans_.CPERIODID);
            AddParams(SqlParams, "STOCKID", StockTrans_.STOCKID);
            AddParams(SqlParams, "ACTID", StockTrans_.ACTID);
            AddParams(SqlParams, "TRANSDATE", StockTrans_.TRANSDATE);
            AddParams(SqlParams, "ITEMNO", StockTrans_.ITEMNO);
            AddParams(SqlParams, "TRANSTYPE", StockTrans_.TRANSTYPE);
            // Descriptions longer than 50 characters are cut to their first 50. A null DESCRIPTION
            // throws NullReferenceException here, before anything is inserted.
            if (StockTrans_.DESCRIPTION.Length > 50)
            {
                AddParams(SqlParams, "DESCRIPTION", StockTrans_.DESCRIPTION.Substring(0, 50));
            }
            else
            {
                AddParams(SqlParams, "DESCRIPTION", StockTrans_.DESCRIPTION);
            }
            AddParams(SqlParams, "EMPLOYEEID", StockTrans_.EMPLOYEEID);
            AddParams(SqlParams, "ROOT", StockTrans_.ROOT);
            AddParams(SqlParams, "ROOTID", StockTrans_.ROOTID);
            AddParams(SqlParams, "GRADEID", StockTrans_.GRADEID);
            AddParams(SqlParams, "STOCKLOTSID", StockTrans_.STOCKLOTSID);
            AddParams(SqlParams, "ROOTRECEIPTNO", StockTrans_.ROOTRECEIPTNO);
            AddParams(SqlParams, "ROOTRECEIPTITEMNO", StockTrans_.ROOTRECEIPTITEMNO);
            AddParams(SqlParams, "DEPOTID", StockTrans_.DEPOTID);
            AddParams(SqlParams, "QEXIT", StockTrans_.QEXIT);
            AddParams(SqlParams, "QENTRY", StockTrans_.QENTRY);
            AddParams(SqlParams, "PRICE", StockTrans_.PRICE);
            AddParams(SqlParams, "TOTAL", StockTrans_.TOTAL);
            AddParams(SqlParams, "VAT", StockTrans_.VAT);
            AddParams(SqlParams, "VATTOTAL", StockTrans_.VATTOTAL);
            AddParams(SqlParams, "CURRPRICE", StockTrans_.CURRPRICE);
            AddParams(SqlParams, "CURRTOTAL", StockTrans_.CURRTOTAL);
            AddParams(SqlParams, "CURRCODE", StockTrans_.CURRTOTAL);
            AddParams(SqlParams, "CURREXC", StockTrans_.CURREXC);
            AddParams(SqlParams, "CURRDATE", StockTrans_.CURRDATE);
            // Unlike AddActTrans, this stores the full timestamp.
            AddParams(SqlParams, "INSERTDATE", DateTime.Now);

            InsertTable("STOCKTRANS", SqlParams,_context);
        }
        /// <summary>
        /// Inserts one BANKTRANS row. Because AddParams replaces parameters by name, each column
        /// name appears only once in the generated INSERT.
        /// </summary>
        private void AddBankTrans(BANKTRANS BankTrans_, GalvaTiaContext _context)
        {
            ArrayList SqlParams = new ArrayList();
            AddParams(SqlParams, "COMPANYID", BankTrans_.COMPANYID);
            AddParams(SqlParams, "CPERIODID", BankTrans_.CPERIODID);
            AddParams(SqlParams, "BANKID", BankTrans_.BANKID);
            AddParams(SqlParams, "ACTID", BankTrans_.ACTID);
            AddParams(SqlParams, "BANKID", BankTrans_.BANKID);
            AddParams(SqlParams, "TRANSDATE", BankTrans_.TRANSDATE);
            AddParams(SqlParams, "ITEMNO", BankTrans_.ITEMNO);
            AddParams(SqlParams, "TRANSTYPE", BankTrans_.TRANSTYPE);
            AddParams(SqlParams, "DESCRIPTION", BankTrans_.DESCRIPTION);
            AddParams(SqlParams, "ROOTRECEIPTNO", BankTrans_.ROOTRECEIPTNO);
            AddParams(SqlParams, "ROOTRECEIPTITEMNO", BankTrans_.ROOTRECEIPTITEMNO);
            AddParams(SqlParams, "ROOT", BankTrans_.ROOT);
            AddParams(SqlParams, "ROOTID", BankTrans_.ROOTID);
            AddParams(SqlParams, "DEBIT", BankTrans_.DEBIT);
            AddParams(SqlParams, "CREDIT", BankTrans_.CREDIT);
            AddParams(SqlParams, "CUTTOTAL", BankTrans_.CUTTOTAL);
            AddParams(SqlParams, "CURRDEBIT", BankTrans_.CURRDEBIT);
            AddParams(SqlParams, "CURRCREDIT", BankTrans_.CURRCREDIT);
            AddParams(SqlParams, "CURRCODE", BankTrans_.CURRCODE);
            AddParams(SqlParams, "CURREXC", BankTrans_.CURREXC);
            AddParams(SqlParams, "CURRDATE", BankTrans_.CURRDATE);
            AddParams(SqlParams, "DUEDATE", BankTrans_.DUEDATE);
            AddParams(SqlParams, "CUTTOTAL", BankTrans_.CURRTOTAL);
            AddParams(SqlParams, "CURRCODETRANS", BankTrans_.CURRCODETRANS);

            InsertTable("BANKTRANS", SqlParams,_context);
        }
        public int InsertTable(string tblname, ArrayList SqlParams, GalvaTiaContext _context)
        {
            try
            {
                var WhereParam = "";
                var ValueParam = "";
                for (var i = 0; i < SqlParams.Count; i++)
                {
                    // Replace removes every '@' in the name, not just the leading one.
                    WhereParam = WhereParam + ((SqlParameter)SqlParams[i]).ParameterName.Replace("@", "");
                    ValueParam = ValueParam + ((SqlParameter)SqlParams[i]).ParameterName;
                    if (i < SqlParams.Count - 1)
                    {
                        WhereParam = WhereParam + ",";
                        ValueParam = ValueParam + ",";
                    }
                }
                WhereParam = "(" + WhereParam + ")";
                ValueParam = "(" + ValueParam + ")";
                // An empty list produces "INSERT tbl () VALUES ()", which SQL Server rejects, and
                // the error is rethrown below.
                var SQLSorgu = "INSERT " + tblname + " " + WhereParam + " VALUES " + ValueParam;
                // The SqlParameter objects are handed over as they are, so the values are bound as
                // parameters and never placed in the SQL text.
                return _context.Database.ExecuteSqlRaw(SQLSorgu, SqlParams.ToArray());
            }
            catch (SqlException SQLExp)
            {
                // Rethrowing as a plain Exception keeps only the message. Callers lose details
                // such as the SqlException number, and they read only Message.
                throw new Exception(SQLExp.Message);
            }
            catch (Exception Exp)
            {
                throw new Exception(Exp.Message);
            }
        }
        /// <summary>
        /// Reads STOCK.VATSALES as a percentage rate for the stock. It returns 0 when no row
        /// matches, so an unknown stock is treated as having no VAT.
        /// </summary>
        public decimal GetVAT(int companyID, int stockId, GalvaTiaContext _context)
        {
            // Both values are ints put straight into the SQL text.
            var sql = $@"select VATSALES AS Vat FROM STOCK WHERE COMPANYID = {companyID} AND STOCKID = {stockId}";
            var retVal = _context.VatQuery
                .FromSqlRaw(sql)
                .FirstOrDefault();
            if (retVal == null)
            {
                return 0;
            }
            else
            {
                return retVal.Vat;
            }
        }
        /// <summary>
        /// Gets the price of the newest stock entry (QENTRY &gt; 0) in the given period, leaving
        /// out rows whose ROOT is 304. With no such entry it returns 0, so that material gets price
        /// 0 and line total 0 in AddStockReceipt.
        /// </summary>
        public double GetLastStockPrice(int companyID, int CPeriodID, int stockId, GalvaTiaContext _context)
        {
            // Ties on TRANSDATE are settled by whatever row SQL Server returns first, because
            // there is no second sort key.
            var sql = $@"select TOP 1 PRICE AS Price FROM STOCKTRANS WHERE COMPANYID = {companyID} AND CPERIODID = {CPeriodID} AND STOCKID = {stockId} AND QENTRY > 0 AND ROOT <> 304 ORDER BY TRANSDATE DESC";
            var retVal = _context.PriceQuery
                .FromSqlRaw(sql)
                .FirstOrDefault();
            if (retVal == null)
            {
                return 0;
            }
            else
            {
                return retVal.Price;
            }
        }
        public int GetIDQuery(string tblname, int companyID, string erpCode, GalvaTiaContext _context)
        {
            // Only erpCode is bound as a parameter; a null code is sent as '' and therefore
            // matches only an empty number.
            var sql = $@"SELECT ISNULL({tblname}ID,0) as Id FROM {tblname} WHERE COMPANYID = {companyID} AND {tblname}NO = @erpCode";

            var retVal = _context.IdQuery
                .FromSqlRaw(sql, new SqlParameter("@erpCode", (object?)erpCode ?? ""))
                .FirstOrDefault();
            if (retVal == null)
            {
                return 0;
            }
            else
            {
                return retVal.Id;
            }
        }
        /// <summary>
        /// Returns the stock's UNITID, or 0 when the stock row is missing or its unit is NULL.
        /// </summary>
        public int GetUnitIDQuery(int stockId, int companyID, GalvaTiaContext _context)
        {
            var sql = $@"SELECT ISNULL(UNITID,0) as Id FROM STOCK WHERE COMPANYID = {companyID} AND STOCKID = '{stockId}'";

            var retVal = _context.IdQuery
                .FromSqlRaw(sql)
                .FirstOrDefault();

            if (retVal == null)
            {
                return 0;
            }
            else
            {
                return retVal.Id;
            }
        }
        /// <summary>
        /// Returns the next ITEMNO for one card on one date: MAX+1 over the &lt;tableName&gt;TRANS
        /// rows. For "CASH" it reads CASHTRANS and filters on CASHID, and a card with no rows that
        /// day gets ISNULL(MAX,0)+1 = 1.
        /// </summary>
        public int GetTransMaxItem(string tableName, string CardID, string transDate, GalvaTiaContext _context)
        {
            // CONVERT style 104 parses dd.mm.yyyy text. Callers pass DateTime.ToString() output in
            // the current culture, so the date only matches when that culture formats dates in
            // this order and with these separators.
            var sql = $@"SELECT CONVERT(int,ISNULL(MAX(ITEMNO),0)) + 1 AS Id FROM {tableName}TRANS WITH (NOLOCK) WHERE COMPANYID = {_config.CompanyID.ToString()}  " +
                      $"AND CPERIODID = {_config.CPeriodID.ToString()} AND {tableName}ID = @cardId AND TRANSDATE = CONVERT(DATE,@transDate,104)";

            // MAX over zero rows still returns one row, so the list always has exactly one
            // element. Rows inserted earlier in the same transaction are counted, so two lines for
            // one card on one day get consecutive numbers.
            return _context.IdQuery
                .FromSqlRaw(sql,
                    new SqlParameter("@cardId", (object?)CardID ?? ""),
                    new SqlParameter("@transDate", (object?)transDate ?? "")).ToList()[0].Id;
        }
        /// <summary>
        /// Next id for the whole table, with no company or period filter: if the highest RECEIPTID
        /// is 41 it returns 42, and for an empty table it returns 1.
        /// </summary>
        public int GetTableMaxValue(string tblname, string fieldname, GalvaTiaContext _context)
        {
            try
            {
                // The aggregate always yields one row, so retVal is never null when the query
                // runs.
                var StrSqlWhere = "SELECT CONVERT(int,ISNULL(MAX(" + fieldname + "),0)) + 1 Id FROM " + tblname ;

                var retVal = _context.IdQuery
                    .FromSqlRaw(StrSqlWhere).FirstOrDefault();

                return retVal.Id;
            }
            catch (SqlException SQLExp)
            {
                throw new Exception(SQLExp.Message);
            }
            catch (Exception Exp)
            {
                throw new Exception(Exp.Message);
            }
        }

        /// <summary>
        /// Writes one PUBLICRECEIPT header, then one PUBLICRECEIPTITEM per payment plus a CASHTRANS
        /// or BANKTRANS credit, then one closing ACT item and ACTTRANS debit for the total on card
        /// 837. For example, payments of 100 cash and 50 bank give a header with DEBIT = CREDIT =
        /// 150, items 1 and 2 with credits 100 and 50, and item 3 with debit 150.
        /// </summary>
        public Result<string> bellavexGenelFisOlustur(EndOfDay endOfDay,
            List<PaymentTransactions> Data, string currCode, GalvaTiaContext _context)
        {
            var result = new Result<string>();

            try
            {
                string tblname = "PUBLICRECEIPT";
                ArrayList SqlParams = new ArrayList();
                // Taken once before any insert; the header, every item and every ledger row use it
                // as RECEIPTID or ROOTID.
                var ReceiptID = GetTableMaxValue(tblname, "RECEIPTID", _context);

                // The first payment's EndOfDayId serves as receipt and document number for the
                // whole voucher.
                var checkPayment = Data.FirstOrDefault();
                // The total is summed in the payments' own numeric type and written unchanged to
                // the header and closing lines; the ledger rows cast each amount to double.
                var totalPrice = Data.Sum(x => x.TotalPrice);
                AddParams(SqlParams, "COMPANYID", _config.CompanyID);
                AddParams(SqlParams, "CPERIODID", _config.CPeriodID);
                AddParams(SqlParams, "TRANSDATE", endOfDay.EndDate.Date);
                AddParams(SqlParams, "RECEIPTID", ReceiptID);
                AddParams(SqlParams, "RECEIPTNO", checkPayment.EndOfDayId);
                AddParams(SqlParams, "DOCUMENTNO", checkPayment.EndOfDayId);
                AddParams(SqlParams, "INSERTDATE", DateTime.Now);
                AddParams(SqlParams, "INSERTUSERID", -50);
                AddParams(SqlParams, "STATUS", 2);
                // Each date formatted as "dd-MM-yyyy hh:mm" (12-hour clock, no AM/PM marker) is 16
                // characters, so the two dates with " - " take 35 of the 50 allowed characters and
                // leave 15 for the note and the fixed suffix. The note follows the end date with
                // no separator.
                var description = $"{endOfDay.StartDate.ToString("dd-MM-yyyy hh:mm")} - {endOfDay.EndDate.ToString("dd-MM-yyyy hh:mm")}" +
                                    $"{endOfDay.EndDateNote} Restoran Gün Sonu";
                AddParams(SqlParams, "DESCRIPTION", description.Length > 50 ? description.Substring(0, 50) : description);
                AddParams(SqlParams, "DEBIT", totalPrice);
                AddParams(SqlParams, "CREDIT", totalPrice);
                AddParams(SqlParams, "CURRCODE", currCode);
                AddParams(SqlParams, "CURRDATE", endOfDay.EndDate.Date);
                AddParams(SqlParams, "CURREXC", 1);
                InsertTable(tblname, SqlParams, _context);

                SqlParams.Clear();
                // Counts voucher lines from 1. The same number is written as ITEMNO on the item
                // row and as ROOTRECEIPTITEMNO on its ledger row.
                var itemNo = 0;
                foreach (var item in Data)
                {
                    itemNo = itemNo + 1;
                    // The list isn't cleared between payments, so from the second payment on,
                    // AddParams updates the same parameter objects in place and every item row has
                    // the same column set.
                    AddParams(SqlParams, "COMPANYID", _config.CompanyID);
                    AddParams(SqlParams, "CPERIODID", _config.CPeriodID);
                    AddParams(SqlParams, "RECEIPTID", ReceiptID);
                    AddParams(SqlParams, "TRANSDATE", endOfDay.EndDate.Date);
                    AddParams(SqlParams, "TRANSTYPE", 852);
                    AddParams(SqlParams, "ITEMNO", itemNo);
                    AddParams(SqlParams, "INSERTDATE", DateTime.Now);
                    AddParams(SqlParams, "INSERTUSERID", -5053);
                    var methodType = "";
                    var cardId = 0;
                    // The payment method's integration key is looked up as a CASHNO. An unknown
                    // key gives CASHID 0, and the row is still written.
                    if (item.PaymentSourceId == 1) //nakit ödeme
                    {
                        methodType = "CASH";
                        cardId = GetIDQuery(methodType, _config.CompanyID, item.PaymentMethodErpIntegrationKey,_context);

                        // The cash ledger row is built in its own parameter list through
                        // AddCashTrans, so it doesn't disturb SqlParams for the item row.
                        var cashReceiptItem = new CASHTRANS()
                        {
                            COMPANYID = _config.CompanyID,
                            CPERIODID = _config.CPeriodID,
                            ACTID = 0,
                            CASHID = cardId,
                            CREDIT = ((double)item.TotalPrice),
                            DEBIT = 0,
                            DESCRIPTION = endOfDay.EndDateNote,
                            ITEMNO = GetTransMaxItem("CASH", cardId.ToString(), endOfDay.EndDate.Date.ToString(),_context),
                            ROOT = 852,
                            ROOTID = ReceiptID,
                            ROOTRECEIPTNO = item.EndOfDayId.ToString(),
                            ROOTRECEIPTITEMNO = itemNo,
                            CURRCODE = currCode,
                            CURRCREDIT = ((double)item.TotalPrice),
                            CURRDEBIT = 0,
                            CURREXC = 1,
                            CURRDATE = endOfDay.EndDate.Date,
                            TRANSDATE = endOfDay.EndDate.Date,
                            TRANSTYPE = 852
                        };
                        AddCashTrans(cashReceiptItem,_context);
                    }
                    else if (item.PaymentSourceId == 2) // banka ödeme
                    {
                        // Same flow as the cash branch, but the card is looked up in BANK and the
                        // ledger row goes to BANKTRANS with a DUEDATE.
                        methodType = "BANK";
                        cardId = GetIDQuery(methodType, _config.CompanyID, item.PaymentMethodErpIntegrationKey,_context);

                        var bankReceiptItem = new BANKTRANS()
                        {
                            COMPANYID = _config.CompanyID,
                            CPERIODID = _config.CPeriodID,
                            ACTID = 0,
                            BANKID = cardId,
                            CREDIT = ((double)item.TotalPrice),
                            DEBIT = 0,
                            DESCRIPTION = endOfDay.EndDateNote,
                            DUEDATE = endOfDay.EndDate.Date,
                            ITEMNO = GetTransMaxItem("BANK", cardId.ToString(), endOfDay.EndDate.Date.ToString(), _context),
                            ROOT = 852,
                            ROOTID = ReceiptID,
                            ROOTRECEIPTNO = item.EndOfDayId.ToString(),
                            ROOTRECEIPTITEMNO = itemNo,
                            CURRCODE = currCode,
                            CURRCREDIT = ((double)item.TotalPrice),
                            CURRDEBIT = 0,
                            CURRDATE = endOfDay.EndDate.Date,
                            CURREXC = 1,
                            TRANSDATE = endOfDay.EndDate.Date,
                            TRANSTYPE = 852
                        };

                        AddBankTrans(bankReceiptItem,_context);
                    }
                    // For any PaymentSourceId other than 1 or 2, no ledger row is written and the
                    // item row gets an empty TRANSCODE and CARDID 0.
                    AddParams(SqlParams, "TRANSCODE", methodType);
                    AddParams(SqlParams, "CARDID", cardId);
                    // Uses the payment tool name when there is one, otherwise the payment method
                    // name.
                    AddParams(SqlParams, "DESCRIPTION", item.PaymentToolName != null? item.PaymentToolName : item.PaymentMethodName);
                    AddParams(SqlParams, "CURRCODE", currCode);
                    AddParams(SqlParams, "CURREXC", 1);
                    AddParams(SqlParams, "CURRDATE", endOfDay.EndDate.Date);
                    AddParams(SqlParams, "DEBIT", 0);
                    AddParams(SqlParams, "CREDIT", item.TotalPrice);
                    InsertTable(tblname + "ITEM", SqlParams, _context);
                }

                // The closing line takes the number after the last payment item and carries the
                // full total as a debit, balancing the credits above.
                SqlParams.Clear();
                AddParams(SqlParams, "COMPANYID", _config.CompanyID);
                AddParams(SqlParams, "CPERIODID", _config.CPeriodID);
                AddParams(SqlParams, "RECEIPTID", ReceiptID);
                AddParams(SqlParams, "TRANSDATE", endOfDay.EndDate.Date);
                AddParams(SqlParams, "TRANSTYPE", 852);
                AddParams(SqlParams, "ITEMNO", itemNo + 1);
                AddParams(SqlParams, "INSERTDATE", DateTime.Now);
                AddParams(SqlParams, "INSERTUSERID", -5053);
                AddParams(SqlParams, "TRANSCODE", "ACT");
                // Fixed account card 837, also used for the ACTTRANS row below.
                AddParams(SqlParams, "CARDID", 837);
                AddParams(SqlParams, "DESCRIPTION", endOfDay.EndDateNote);
                AddParams(SqlParams, "CURRCODE", currCode);
                AddParams(SqlParams, "CURREXC", 1);
                AddParams(SqlParams, "CURRDATE", endOfDay.EndDate.Date);
                AddParams(SqlParams, "DEBIT", totalPrice);
                AddParams(SqlParams, "CREDIT", 0);
                InsertTable(tblname + "ITEM", SqlParams, _context);

                // ROOTRECEIPTNO here is the new ReceiptID, whereas the cash and bank rows use the
                // payment's EndOfDayId.
                var actReceiptItem = new ACTTRANS()
                {
                    COMPANYID = _config.CompanyID,
                    CPERIODID = _config.CPeriodID,
                    ACTID = 837,
                    CREDIT = 0,
                    DEBIT = ((double)totalPrice),
                    DESCRIPTION = endOfDay.EndDateNote,
                    DUEDATE = endOfDay.EndDate.Date,
                    ITEMNO = GetTransMaxItem("ACT", "837", endOfDay.EndDate.Date.ToString(), _context),
                    ROOT = 852,
                    ROOTID = ReceiptID,
                    ROOTRECEIPTNO = ReceiptID.ToString(),
                    ROOTRECEIPTITEMNO = itemNo + 1,
                    CURRCODE = currCode,
                    CURRCREDIT = 0,
                    CURRDEBIT = ((double)totalPrice),
                    CURREXC = 1,
                    CURRDATE = endOfDay.EndDate.Date,
                    TRANSDATE = endOfDay.EndDate.Date,
                    TRANSTYPE = 852
                };
                AddActTrans(actReceiptItem,_context);

                // Success is left at the Result default and Data is not set.
                return result;
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.Message = ex.Message;
                return result;
            }
        }
        /// <summary>
        /// Writes one STOCKRECEIPT with one item and one STOCKTRANS exit row per material, then the
        /// header last, because its totals are summed in the loop. Each line is priced at the
        /// stock's last entry price: price 12.5 × quantity 4 = total 50, and with VAT 10 the VAT is
        /// 5, so a single line gives header TOTAL 55 and BREAKTOTAL 50.
        /// </summary>
        public Result<string> AddStockReceipt(EndOfDay endOfDay, List<MaterialTransactions> newStockReceipt,
            string depoErpCode, string currCode, GalvaTiaContext _context)
        {
            var result = new Result<string>();
            try
            {
                int companyID = _config.CompanyID;
                int cPeriodID = _config.CPeriodID;
                string tblname = "STOCKRECEIPT";
                ArrayList SqlParams = new ArrayList();
                var ReceiptID = GetTableMaxValue(tblname, "RECEIPTID", _context);
                // The depot is resolved once for all lines; an unknown depot code gives DEPOTID 0,
                // and the rows are still inserted.
                var stockDepoId = GetIDQuery("DEPOT", _config.CompanyID, depoErpCode, _context);
                var itemNO = 0;
                double productSum = 0;
                double vatSum = 0;
                foreach (var item in newStockReceipt)
                {
                    itemNO = itemNO + 1;
                    // An unmatched integration key gives stockId 0, and the unit, price and VAT
                    // lookups that follow then return 0 too.
                    var stockId = GetIDQuery("STOCK", _config.CompanyID, item.MaterialErpIntegrationKey, _context);
                    var stockUnitId = GetUnitIDQuery(stockId, _config.CompanyID, _context);
                    var stockPrice = GetLastStockPrice(_config.CompanyID, _config.CPeriodID, stockId, _context);
                    // TotalQuantity is converted to double, so line totals and the VAT sums below
                    // are double arithmetic.
                    var itemTotalAmount = stockPrice * Convert.ToDouble(item.TotalQuantity);
                    double stockVat = (double)GetVAT(_config.CompanyID, stockId, _context);

                    // Only positive line totals go into the header sums, so zero-priced or
                    // negative lines are written on their own rows but leave PRODUCTSUM and VATSUM
                    // unchanged.
                    if (itemTotalAmount > 0)
                    {
                        productSum = productSum + itemTotalAmount;
                        vatSum = vatSum + (((itemTotalAmount * (stockVat)) / 100));
                    }


                    // SqlParams is empty at the start of every iteration, because it is cleared
                    // after the STOCKTRANS insert.
                    AddParams(SqlParams, "RECEIPTID", ReceiptID);
                    AddParams(SqlParams, "STOCKID", stockId);
                    AddParams(SqlParams, "UNITID", stockUnitId);
                    AddParams(SqlParams, "EXPREVID", 0);
                    AddParams(SqlParams, "DEPOTID", stockDepoId);
                    AddParams(SqlParams, "COMPANYID", companyID);
                    AddParams(SqlParams, "CPERIODID", cPeriodID);
                    AddParams(SqlParams, "ITEMNO", itemNO);
                    AddParams(SqlParams, "PRICE", stockPrice);
                    AddParams(SqlParams, "QUANTITY", item.TotalQuantity);
                    AddParams(SqlParams, "QUANTITY2", 0);
                    AddParams(SqlParams, "QUANTITY3", 0);
                    AddParams(SqlParams, "ACTIONCODE", "STOCK");
                    AddParams(SqlParams, "DISCOUNT1", 0);
                    AddParams(SqlParams, "DISCOUNT2", 0);
                    AddParams(SqlParams, "DISCOUNT3", 0);
                    AddParams(SqlParams, "DISCOUNT4", 0);
                    AddParams(SqlParams, "DISCOUNT5", 0);
                    AddParams(SqlParams, "DISCOUNT6", 0);
                    AddParams(SqlParams, "BUDGETID", 0);
                    AddParams(SqlParams, "VAT", stockVat);
                    AddParams(SqlParams, "VATINOUT", 0);
                    AddParams(SqlParams, "CURREXC", 1);
                    AddParams(SqlParams, "CURRCODE", currCode);
                    AddParams(SqlParams, "CURRPRICE", 0);
                    AddParams(SqlParams, "CURRDATE", DateTime.Now.Date);
                    AddParams(SqlParams, "TOTAL", itemTotalAmount);
                    AddParams(SqlParams, "CURRTOTAL", itemTotalAmount);
                    AddParams(SqlParams, "INSERTDATE", DateTime.Now);
                    AddParams(SqlParams, "INSERTUSERID", -50);
                    AddParams(SqlParams, "EDITDATE", DateTime.Now);
                    AddParams(SqlParams, "EDITUSERID", -50);

                    // The item row is inserted before the list is cleared and refilled for the
                    // matching STOCKTRANS row.
                    InsertTable(tblname + "ITEM", SqlParams, _context);
                    SqlParams.Clear();
                    AddParams(SqlParams, "STOCKID", stockId);
                    AddParams(SqlParams, "COMPANYID", _config.CompanyID);
                    AddParams(SqlParams, "CPERIODID", _config.CPeriodID);
                    // The quantity is recorded as QEXIT, an outgoing movement from the depot.
                    AddParams(SqlParams, "QEXIT", item.TotalQuantity);
                    AddParams(SqlParams, "PRICE", stockPrice);
                    AddParams(SqlParams, "GRADEID", 0);
                    AddParams(SqlParams, "TRANSDATE", endOfDay.EndDate.Date);
                    AddParams(SqlParams, "INSERTDATE", DateTime.Now);
                    // Numbered per stock and date; a stock appearing twice in the list gets
                    // consecutive numbers, because the first row is already visible inside the
                    // transaction.
                    AddParams(SqlParams, "ITEMNO", GetTransMaxItem("STOCK", stockId.ToString(), endOfDay.EndDate.Date.ToString(), _context));
                    AddParams(SqlParams, "ROOT", 303);
                    AddParams(SqlParams, "ROOTID", ReceiptID);
                    AddParams(SqlParams, "ROOTRECEIPTNO", item.EndOfDayId);
                    AddParams(SqlParams, "ROOTRECEIPTITEMNO", itemNO);
                    AddParams(SqlParams, "DEPOTID", stockDepoId);
                    AddParams(SqlParams, "TRANSTYPE", 3540);
                    AddParams(SqlParams, "CURRCODE", currCode);
                    AddParams(SqlParams, "CURRPRICE", stockPrice);
                    AddParams(SqlParams, "CURREXC", 1);
                    AddParams(SqlParams, "CURRDATE", endOfDay.EndDate.Date);
                    AddParams(SqlParams, "CURRTOTAL", itemTotalAmount);
                    AddParams(SqlParams, "VAT", stockVat);
                    // When the total is not positive, VATTOTAL is left out of the INSERT, so the
                    // column gets its default or NULL.
                    if (itemTotalAmount > 0)
                        AddParams(SqlParams, "VATTOTAL", itemTotalAmount * (stockVat) / 100);
                    // VAT was already added above; AddParams replaces it by name, so it is still
                    // one column.
                    AddParams(SqlParams, "VAT", stockVat);

                    InsertTable("STOCKTRANS", SqlParams, _context);
                    SqlParams.Clear();
                }
                SqlParams.Clear();
                AddParams(SqlParams, "RECEIPTID", ReceiptID);
                AddParams(SqlParams, "STATUS", 2);
                AddParams(SqlParams, "DEPOTID", stockDepoId);
                AddParams(SqlParams, "COMPANYID", companyID);
                AddParams(SqlParams, "CPERIODID", cPeriodID);
                AddParams(SqlParams, "ACTID", 0);
                // Receipt and document numbers are the new ReceiptID here, whereas the payment
                // voucher uses EndOfDayId.
                AddParams(SqlParams, "RECEIPTNO", ReceiptID);
                AddParams(SqlParams, "DOCUMENTNO", ReceiptID);
                AddParams(SqlParams, "TAXOFFICE", "");
                AddParams(SqlParams, "TAXNO", "");
                AddParams(SqlParams, "TAXCITY", "");
                AddParams(SqlParams, "PAYMENTTYPE", 5000);
                AddParams(SqlParams, "DISCOUNTTOTAL1", 0);
                AddParams(SqlParams, "DISCOUNT1", 0);
                AddParams(SqlParams, "DISCOUNTTOTAL2", 0);
                AddParams(SqlParams, "DISCOUNT2", 0);
                AddParams(SqlParams, "PRODUCTSUM", productSum);
                AddParams(SqlParams, "DISCOUNTSUM", 0);
                AddParams(SqlParams, "PRODUCTSUMOUTVAT", 0);
                AddParams(SqlParams, "DISCOUNTSUMOUTVAT", 0);
                AddParams(SqlParams, "CURRDISCOUNTTOTAL1", 0);
                AddParams(SqlParams, "BREAKTOTALOUTVAT", 0);
                AddParams(SqlParams, "VATSUM", vatSum);
                AddParams(SqlParams, "TAXPRIVATESUM", 0);
                AddParams(SqlParams, "BUDGETID", 0);
                AddParams(SqlParams, "RECEIPTTYPE", 0);
                AddParams(SqlParams, "TRANSDATE", endOfDay.EndDate.Date);
                AddParams(SqlParams, "DUEDATE", endOfDay.EndDate.Date);
                AddParams(SqlParams, "CURRDATE", endOfDay.EndDate.Date);
                AddParams(SqlParams, "CURREXC", 1);
                AddParams(SqlParams, "CURRCODE", currCode);
                AddParams(SqlParams, "EMPLOYEEID", 0);
                // Same 50-character description as the payment voucher header, built from the same
                // dates, note and suffix.
                var description = $"{endOfDay.StartDate.ToString("dd-MM-yyyy hh:mm")} - {endOfDay.EndDate.ToString("dd-MM-yyyy hh:mm")}" +
                                    $"{endOfDay.EndDateNote} Restoran Gün Sonu";
                AddParams(SqlParams, "DESCRIPTION", description.Length > 50 ? description.Substring(0, 50) : description);
                AddParams(SqlParams, "TRANSTYPE", 303);
                AddParams(SqlParams, "DUEDAY", 0);
                // TOTAL is goods plus VAT, and BREAKTOTAL holds goods only.
                AddParams(SqlParams, "TOTAL", productSum + vatSum);
                AddParams(SqlParams, "CURRTOTAL", productSum + vatSum);
                AddParams(SqlParams, "BREAKTOTAL", productSum);
                AddParams(SqlParams, "EDITDATE", DateTime.Now.Date);
                AddParams(SqlParams, "EDITUSERID", 0);
                AddParams(SqlParams, "INSERTDATE", DateTime.Now.Date);
                AddParams(SqlParams, "INSERTUSERID", 0);

                // Written after all items; a failure here is caught below, and the caller's
                // rollback also removes the item and stock rows already inserted.
                InsertTable(tblname, SqlParams, _context);


                return result;
            }
            catch (Exception ex)
            {
                // Every error, including one from a lookup, comes back as a failed Result carrying
                // the message, which CommitEndOfDayDataToBellavex turns back into an exception.
                result.Success = false;
                result.Message = ex.Message;
                return result;
            }
        }
       
    }
}
