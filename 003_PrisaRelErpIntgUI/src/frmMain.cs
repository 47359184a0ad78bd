/*
 * Main window of an integration tool. It loads organizations and pulls end-of-day records for a
 * date range from the remote service. Only records not already in the local database are stored,
 * together with their sales, material and payment lines, and then shown in grids. Material and
 * payment lines get ERP card IDs from GalvaTiaService, and any missing card disables the transfer
 * button, which commits the checked end-of-day rows through that service. Long handlers disable
 * controls through EnableControls and show progress through WithStatusMessage or GetToken.
 * CardIDErrorCount and _organizations are shared between the fill, selection and transfer
 * handlers.
 */
using System.Data;
using PrisaRel.ErpIntg.Business;
using PrisaRel.ErpIntg.Business.Dto;
using PrisaRel.ErpIntg.Business.Params;
using PrisaRel.ErpIntg.Business.Results;
using PrisaRel.ErpIntg.UI.GridModel;
using PrisaRel.ErpIntg.UI.Logger;
using PrisaRel.Client.Dto;
using PrisaRel.Data.Domain;
using AutoMapper;

namespace PrisaRel.ErpIntg.UI
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Source of the token, the organizations, the remote end-of-day and transaction data, and
        /// the local database reads and writes used by the handlers.
        /// </summary>
        private readonly PrisaRelTransactionService _prisaRelTransactionService;
        /// <summary>
        /// Checks the ERP connection, looks up card IDs by type and key, and commits a stored
        /// end-of-day with its lines.
        /// </summary>
        private readonly GalvaTiaService _galvaTiaService;
        private readonly AppLogger _appLogger;

        /// <summary>
        /// Set to zero at the start of each transaction grid fill and raised for each material or
        /// payment line left without an ERP card; the transfer button is enabled only while it is
        /// zero.
        /// </summary>
        private int CardIDErrorCount;

        /// <summary>
        /// Built once in the constructor. This form only maps entities to grid models; the
        /// ReverseMap entries add the opposite directions.
        /// </summary>
        private Mapper _mapper;
        /// <summary>
        /// Read by GetToken as a cache: when it is non-null it is returned without calling the
        /// service.
        /// </summary>
        public AuthenticationDto token { get; private set; }

        DataTable dtEndOfDay = new DataTable();
        /// <summary>
        /// Filled by InitializeData and the refresh button, then searched by Id in
        /// CheckOrganization and the transfer handler. It is null until the first successful load.
        /// </summary>
        public List<OrganizationDto>? _organizations { get; private set; }
        /// <summary>
        /// Guards frmMain_Shown so that InitializeData runs only on the first Shown event.
        /// </summary>
        private bool _formShownAtLeastOnce;

        public frmMain(PrisaRelTransactionService prisaRelTransactionService, AppLogger appLogger, GalvaTiaService galvaTiaService)
        {
            InitializeComponent();
            _prisaRelTransactionService = prisaRelTransactionService;
            _galvaTiaService = galvaTiaService;
            _appLogger = appLogger;

            // The four maps convert stored entities into the grid models bound to the end-of-day,
            // sales, material and payment grids.
            var mapConfig = new MapperConfiguration(cfg =>
            {
                cfg.CreateMap<EndOfDay, EndOfDayGridModel>().ReverseMap();
                cfg.CreateMap<SalesTransactions, SalesGridModel>().ReverseMap();
                cfg.CreateMap<MaterialTransactions, MaterialGridModel>().ReverseMap();
                cfg.CreateMap<PaymentTransactions, PaymentGridModel>().ReverseMap();
            });
            _mapper = new Mapper(mapConfig);
        }

        /// <summary>
        /// Returns the cached token when one is held. Otherwise it asks the service, and on failure
        /// returns a result with Success false and the service message. The success path leaves
        /// Success at the Result default. The status label shows a login message for the duration
        /// and is cleared in finally, even if the call throws.
        /// </summary>
        private async Task<Result<AuthenticationDto>> GetToken()
        {
            try
            {
                SetStatusText("Servise giriş yapılıyor...");

                var returnMessage = new Result<AuthenticationDto>();

                if (token is not null)
                {
                    returnMessage.Data = token;
                    return returnMessage;
                }

                var tokenResult = await _prisaRelTransactionService.GetToken();

                if (tokenResult.Success == false)
                {

                    returnMessage.Success = false;
                    returnMessage.Message = tokenResult.Message;
                    return returnMessage;
                }

                returnMessage.Data = tokenResult.Data;
                return returnMessage;
            }
            finally
            {
                ClearStatusText();
            }
        }

        /// <summary>
        /// Fetches remote end-of-day records for the chosen organization and dates and keeps only
        /// those not yet stored locally. It then downloads their sales, material and payment lines,
        /// saves everything in one AddRangeEndOfDay call and reloads the grid. Each failure logs,
        /// shows a message and returns, and finally re-enables the controls.
        /// </summary>
        private async void btnEntegrasyonVerileriGetir_Click(object sender, EventArgs e)
        {
            try
            {
                EnableControls(enabled: false);
                // Organization 0 stands for no selection: empty or non-numeric combo text gives 0
                // and stops the handler here.
                var organizationId = int.TryParse(cbOganizations.Text, out var n)
               ? int.Parse(cbOganizations.Text)
               : 0;

                if (organizationId == 0)
                {
                    MessageBoxService.ShowError("Lütfen organizasyon seçiniz!");
                    return;
                }

                // A token already cached in the token property is reused without a service call.
                var tokenResult = await GetToken();

                if (tokenResult.Success == false)
                {
                    _appLogger.ErrorLog(tokenResult.Message, "None", "None");
                    MessageBoxService.ShowError("Token Erişim Hatası!");
                    return;
                }

                var _endOfDayParams = new GetEndOfDayParams
                {
                    StartDate = dtpBaslangic.Value,
                    EndDate = dtpBitis.Value,
                    Token = tokenResult.Data?.Token,
                    OrganizationId = organizationId
                };

                Result<List<EndOfDayDto>?>? endOfDay = null;
                await WithStatusMessage("Gün sonu kayıtları servisten alınıyor...", async () =>
                {
                    endOfDay = await _prisaRelTransactionService.GetEndOfDays(_endOfDayParams);
                });

                // endOfDay is assigned inside the lambda, and WithStatusMessage awaits that
                // lambda, so the value is set before this check runs.
                if (endOfDay.Success == false)
                {
                    _appLogger.ErrorLog(endOfDay.Message, "None", "None");
                    MessageBoxService.ShowError("Gün Sonu Bilgileri Servisten Alınamadı!");
                    return;
                }

                Result<List<EndOfDay>>? currentEndOfDays = null;
                await WithStatusMessage("Karşılaştırma için yerel gün sonu kayıtları alınıyor...", async () =>
                {
                    // includeProcessed: true loads processed days as well, so days already
                    // transferred are not downloaded again.
                    currentEndOfDays = await _prisaRelTransactionService.GetAllEndOfDayFromDb(organizationId, includeProcessed: true);
                });

                if (currentEndOfDays.Success == false)
                {
                    _appLogger.ErrorLog(currentEndOfDays.Message, "None", "None");
                    MessageBoxService.ShowError("Gün Sonu Bilgileri Yüklemenedi!");
                    return;
                }

                // Projected to the same anonymous shape used below, so Contains compares Id and
                // OrganizationId by value.
                var ids = currentEndOfDays.Data?
                    .Select(d => new { d.Id, d.OrganizationId })
                    .ToList();

                // Example: the service returns days 10, 11 and 12 and the database holds 10 and 11
                // for organization 5, so only day 12 is kept. The comparison uses the selected
                // organization, not any organization value carried by the service record.
                var diffEndOfDay = endOfDay.Data?
                        .Where(x => !ids.Contains(new { x.Id, OrganizationId = organizationId }))
                        .ToList();

                //!!! DB'DE İŞLENMİŞLERİ ATTIK SADECE EKSİKLERİ ALYIOR !!!

                if (diffEndOfDay?.Count == 0)
                {
                    // Nothing new to add, so the handler only shows what is already stored.
                    dgvFillEndOfDayFromDb(organizationId);
                    return;
                }

                List<SalesTransactionsDto> salesTransactions = new List<SalesTransactionsDto>();
                List<MaterialTransactionsDto> materialTransactions = new List<MaterialTransactionsDto>();
                List<PaymentTransactionsDto> paymentTransactions = new List<PaymentTransactionsDto>();

                bool getTransactionFail = false;
                // When diffEndOfDay is null, the lifted comparison is false and the loop is
                // skipped. Each day costs three sequential service calls; for example, 3 missing
                // days make 9 calls.
                for (int i = 0; i < diffEndOfDay?.Count; i++)
                {
                    var transactionsPrm = new GetTransactionsParams
                    {
                        EndOfDayId = diffEndOfDay[i].Id,
                        OrganizationId = organizationId,
                        Token = tokenResult.Data?.Token
                    };

                    var sales = await _prisaRelTransactionService.GetSalesTransactions(transactionsPrm);
                    var material = await _prisaRelTransactionService.GetMaterialTransactions(transactionsPrm);
                    var payment = await _prisaRelTransactionService.GetPaymentTransactions(transactionsPrm);

                    // One failed call for any day abandons the whole fetch, and nothing gathered
                    // so far is saved.
                    if (sales.Success == false || material.Success == false || payment.Success == false)
                    {
                        getTransactionFail = true;
                        break;
                    }

                    if (sales.Data != null)
                    {
                        salesTransactions.AddRange(sales.Data);
                    }
                    if (material.Data != null)
                    {
                        materialTransactions.AddRange(material.Data);
                    }
                    if (payment.Data != null)
                    {
                        paymentTransactions.AddRange(payment.Data);
                    }
                }

                if (getTransactionFail)
                {
                    _appLogger.ErrorLog("Veri Okuma Hatası!", "None", "None");
                    MessageBoxService.ShowError("Veri Okuma Hatası!");
                    return;
                }

                // Also reached when the service reported success with no data. In that case
                // diffEndOfDay was null and the loop did nothing, so this check stops the handler
                // before saving.
                if (endOfDay.Data is null)
                {
                    _appLogger.ErrorLog("Gün Sonu Verileri Yüklenemedi!", "None", "None");
                    MessageBoxService.ShowError("Gün Sonu Verileri Yüklenemedi.");
                    return;
                }

                // Only the missing days are sent, with the lines from all of them merged into flat
                // lists.
                var addEndOfDayDto = new AddRangeEndOfDayDto
                {
                    EndOfDay = diffEndOfDay,
                    salesTransactionsDtos = salesTransactions,
                    materialTransactionsDtos = materialTransactions,
                    paymentTransactionsDtos = paymentTransactions
                };

                Result<bool>? addEndOfDayResult = null;
                await WithStatusMessage("Eksik gün sonu kayıtları ekleniyor...", async () =>
                {
                    addEndOfDayResult = await _prisaRelTransactionService.AddRangeEndOfDay(organizationId, addEndOfDayDto);
                });

                if (addEndOfDayResult.Success == false)
                {
                    _appLogger.ErrorLog(addEndOfDayResult.Message, "None", "None");
                    MessageBoxService.ShowError("Gün Sonu Verileri Local Veritabanına İşlenemedi!\r\n" + addEndOfDayResult.Message);
                    return;
                }

                // Reloads from the database so the grid shows what was actually stored.
                dgvFillEndOfDayFromDb(organizationId);
            }
            finally
            {
                EnableControls(enabled: true);
            }
        }

        /// <summary>
        /// Runs once from frmMain_Shown. It gets a token, loads organizations into the combo box
        /// and, when an organization ends up selected, fills the end-of-day grid.
        /// </summary>
        public async Task InitializeData()
        {
            try
            {
                EnableControls(enabled: false);
                var tokenResult = await GetToken();

                if (tokenResult.Success == false)
                {
                    _appLogger.ErrorLog(tokenResult.Message, "None", "None");
                    MessageBoxService.ShowError("Api Erişim Hatası!");
                    return;
                }

                var organizations = await _prisaRelTransactionService.GetOrganizations(tokenResult.Data?.Token);

                if (organizations.Data.CheckRangeDataError() is false)
                {
                    _appLogger.ErrorLog(organizations.Message, "None", "None");
                    MessageBoxService.ShowError("Organizasyon Verisine Ulaşılamadı.");

                    Application.Exit();
                }
                // Assigned before the combo is bound, because binding can raise
                // SelectedIndexChanged, and that handler's CheckOrganization searches this list.
                _organizations = organizations.Data;

                // !!! Depoları ComboBox'a doldur !!!
                var organizationList = organizations.Data?
                    .Select(x => new
                    {
                        x.Id,
                        Depo = x.WarehouseCode is null ? "" : x.WarehouseCode
                    })
                    .ToList();

                // DisplayMember Id makes cbOganizations.Text the organization id that the other
                // handlers parse. ValueMember Depo makes SelectedValue the warehouse code, or
                // empty when the code is null. Both are set before DataSource so the binding uses
                // them.
                cbOganizations.ValueMember = "Depo";
                cbOganizations.DisplayMember = "Id";
                cbOganizations.DataSource = organizationList;

                // An empty list leaves no numeric text, so no end-of-day grid is loaded.
                if (!int.TryParse(cbOganizations.Text, out var organizationId))
                {
                    return;
                }

                dgvFillEndOfDayFromDb(organizationId);
            }
            finally
            {
                EnableControls(enabled: true);
            }
        }

        public void dgvEndOfDayMakeDesignSettings()
        {
            dgvEndOfDay.Columns["Open"].Visible = false;
            dgvEndOfDay.Columns["IsProcessed"].Visible = false;

            dgvEndOfDay.Columns[0].Width = 25;
            dgvEndOfDay.Columns[0].ReadOnly = false;
            dgvEndOfDay.Columns[0].HeaderText = "";

            dgvEndOfDay.Columns["Id"].Width = 25;

            dgvEndOfDay.Columns.Cast<DataGridViewColumn>().ToList().ForEach(x =>
            {
                if (x.Index > 0)
                {
                    x.ReadOnly = true;
                }
            });
        }

        /// <summary>
        /// Resets CardIDErrorCount, checks both database connections and loads the day's sales,
        /// material and payment lines from the local database. It then binds them and looks up ERP
        /// card IDs for material and payment rows. Because it is async void, callers do not wait
        /// for it, and its exceptions are not returned to them.
        /// </summary>
        public async void dgvFillTransactions(int organizationId, int endOfDayId)
        {
            CardIDErrorCount = 0;

            var checkConSys = await _prisaRelTransactionService.CheckConnect();

            if (await _galvaTiaService.CheckConnect() == false || checkConSys == false)
            {
                MessageBoxService.ShowError("Veritabanı Bağlantı Hatası!");
                return;
            }

            var sales = await _prisaRelTransactionService.GetSalesTransactionsFromDb(organizationId, endOfDayId);
            var material = await _prisaRelTransactionService.GetMaterialTransactionsFromDb(organizationId, endOfDayId);
            var payment = await _prisaRelTransactionService.GetPaymentTransactionsFromDb(organizationId, endOfDayId);

            var mappedSalesTransactions = _mapper.Map<List<SalesGridModel>>(sales.Data);
            var mappedMaterialTransactions = _mapper.Map<List<MaterialGridModel>>(material.Data);
            var mappedPaymentTransactions = _mapper.Map<List<PaymentGridModel>>(payment.Data);



            dgvSalesTransactions.DataSource = mappedSalesTransactions;
            dgvMaterialTransactions.DataSource = mappedMaterialTransactions;
            // These list objects are the ones bound to the grid, so the CardID set here is what
            // the CellFormatting handlers read when cells are painted. A row with a blank key
            // keeps its mapped CardID and still counts as an error if that value is 0. Example: of
            // 4 material rows, one with a blank key and CardID 0 and one whose lookup returns 0
            // raise the count by 2.
            mappedMaterialTransactions.ForEach(x =>
            {
                if (!string.IsNullOrWhiteSpace(x.MaterialErpIntegrationKey))
                {
                    x.CardID = _galvaTiaService.GetID("STOCK", x.MaterialErpIntegrationKey).Data;
                }
                if (x.CardID == 0)
                {
                    CardIDErrorCount++;
                }
            });


            dgvPaymentTransactions.DataSource = mappedPaymentTransactions;
            mappedPaymentTransactions.ForEach(x =>
            {
                if (!string.IsNullOrWhiteSpace(x.PaymentMethodErpIntegrationKey))
                {
                    // PaymentSourceId 1 looks the key up as a CASH card, and any other source as a
                    // BANK card.
                    x.CardID = _galvaTiaService.GetID(x.PaymentSourceId == 1 ? "CASH" : "BANK", x.PaymentMethodErpIntegrationKey).Data;
                }
                if (x.CardID == 0)
                {
                    CardIDErrorCount++;
                }

            });

            // Sales rows are not counted; only material and payment rows decide whether the
            // transfer button is enabled.
            if (CardIDErrorCount > 0)
            {
                btnEntegrasyonVerileriniAktar.Enabled = false;
            }
            else
            {
                btnEntegrasyonVerileriniAktar.Enabled = true;
            }
        }

        /// <summary>
        /// Loads the stored end-of-day records for the organization using the method's default
        /// includeProcessed, binds them, applies the column settings and shows the first record's
        /// lines. It is async void too, so callers continue before the grid is filled.
        /// </summary>
        public async void dgvFillEndOfDayFromDb(int organizationId)
        {
            var endOfDay = await _prisaRelTransactionService.GetAllEndOfDayFromDb(organizationId);
            if (endOfDay.Success == false)
            {
                _appLogger.ErrorLog(endOfDay.Message, "None", "None");
                MessageBoxService.ShowError("Veritabanından EndOfDay Bilgisi Okunamadı!");
                return;
            }

            // The first record's Id, or null for an empty list, in which case the transaction
            // grids keep their previous contents.
            var firstEndOfDay = endOfDay.Data?.FirstOrDefault()?.Id;

            dtEndOfDay = endOfDay.Data?.ToDataTable();
            var mappedEndOfDay = _mapper.Map<List<EndOfDayGridModel>>(endOfDay.Data);
            dgvEndOfDay.DataSource = mappedEndOfDay;

            dgvEndOfDayMakeDesignSettings();

            if (firstEndOfDay != null)
            {
                dgvFillTransactions(organizationId, firstEndOfDay.Value);
            }
        }

        /// <summary>
        /// Row -1 is the header and column 0 is the selection toggle handled by CellClick, so only
        /// other cells load a day's lines.
        /// </summary>
        private void dgvEndOfDay_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex != -1 && e.ColumnIndex != 0)
            {
                var endOfDayId = Convert.ToInt32(dgvEndOfDay.Rows[e.RowIndex].Cells["Id"].Value.ToString());
                dgvFillTransactions(int.Parse(cbOganizations.Text), endOfDayId);
            }
        }

        /// <summary>
        /// Commits every checked end-of-day row to the ERP one at a time, using the selected
        /// organization's warehouse and currency codes, then reloads the grid. The loop returns at
        /// the first failed day, so days committed before the failure stay committed.
        /// </summary>
        private async void btnEntegrasyonVerileriniAktar_Click(object sender, EventArgs e)
        {
            try
            {
                EnableControls(enabled: false);
                // Looks at the grids of the day currently shown, not at the checked rows.
                if (dgvPaymentTransactions.Rows.Count == 0 && dgvMaterialTransactions.Rows.Count == 0)
                {
                    MessageBoxService.ShowWarning("Aktarılacak Veri Yok!");
                    return;
                }

                var checkConSys = await _prisaRelTransactionService.CheckConnect();

                if (await _galvaTiaService.CheckConnect() == false || checkConSys == false)
                {
                    MessageBoxService.ShowError("Veritabanı Bağlantı Hatası!");
                    return;
                }

                // Parsed the same way as in the fetch handler: non-numeric text gives 0, which
                // matches no organization below.
                var organizationId = int.TryParse(cbOganizations.Text, out var n)
                ? int.Parse(cbOganizations.Text)
                : 0;

                var organization = _organizations?.FirstOrDefault(x => x.Id == organizationId);

                if (organization is null)
                {
                    _appLogger.ErrorLog("Organizasyon Bulunamadı", "None", "None");
                    MessageBoxService.ShowError("Organizasyon Bulunamadı");
                    return;
                }

                // A row counts as checked when its column-0 image has the same height as the check
                // image, so the check and unchecked images must differ in height for selection to
                // be detected.
                var selectedRows = dgvEndOfDay.Rows.Cast<DataGridViewRow>()
                    .Where(x => ((Bitmap)x.Cells[0].Value).Height == Properties.Resources.check.Height)
                    .Select(y => new
                    {
                        OrganizationId = y.Cells["OrganizationId"].Value.ToString(),
                        EndOfDayId = y.Cells["Id"].Value.ToString()
                    }).ToList();

                if (selectedRows.Count == 0)
                {
                    MessageBoxService.ShowWarning("Aktarım için gün sonu kaydı seçiniz");
                    return;
                }

                if (MessageBoxService.AskYesNo("Aktarımı başlatmak istiyor musunuz?") == DialogResult.No)
                {
                    return;
                }

                // Ids that fail to parse become 0.
                for (var i = 0; i < selectedRows.Count; i++)
                {
                    var orgId = int.TryParse(selectedRows[i].OrganizationId, out var m) ? int.Parse(selectedRows[i].OrganizationId) : 0;
                    var eodId = int.TryParse(selectedRows[i].EndOfDayId, out var k) ? int.Parse(selectedRows[i].EndOfDayId) : 0;

                    var endOfDay = await _prisaRelTransactionService.GetEndOfDayFromDb(eodId);

                    // A missing record stops the whole loop with a warning.
                    if (endOfDay.CheckDataError() is false)
                    {
                        MessageBoxService.ShowWarning("Gün Verileri Getirilemedi. Bu Gün Sonu daha önce aktatılmış olabilir!");
                        return;
                    }

                    // Lines are re-read from the database for each selected day rather than taken
                    // from the grids, which show only one day.
                    var paymentTransactionResult =
                        await _prisaRelTransactionService.GetPaymentTransactionsFromDb(orgId, endOfDay.Data.Id);

                    var materialTransactionResult =
                        await _prisaRelTransactionService.GetMaterialTransactionsFromDb(orgId, endOfDay.Data.Id);

                    var committedResult =
                        await _galvaTiaService.CommitEndOfDayDataToBellavex(
                            endOfDay.Data,
                            materialTransactionResult.Data,
                            paymentTransactionResult.Data,
                            organization.WarehouseCode,
                            organization.DefaultCurrencyUnit.Code);

                    if (committedResult.Success is false)
                    {
                        _appLogger.ErrorLog(committedResult.Message, "None", "None");
                        MessageBoxService.ShowError("Veri İşleme Hatası!");

                        return;
                    }
                }

                // Reached only after every selected day succeeds; it reloads the end-of-day grid
                // and its first day's lines.
                dgvFillEndOfDayFromDb(organization.Id);
                MessageBoxService.ShowInfo("Veriler Başarıyla İşlendi");
            }
            finally
            {
                EnableControls(enabled: true);
            }
        }

        /// <summary>
        /// Validates the chosen organization, and on failure disables both action buttons. On
        /// success the fetch button is enabled, while the transfer button still depends on the last
        /// card-ID count.
        /// </summary>
        private void cbOganizations_SelectedIndexChanged(object sender, EventArgs e)
        {
            var org = CheckOrganization(cbOganizations.Text);

            if (org.Success is false)
            {
                btnEntegrasyonVerileriGetir.Enabled = false;
                btnEntegrasyonVerileriniAktar.Enabled = false;
                MessageBoxService.ShowError(org.Message);
                return;
            }

            btnEntegrasyonVerileriGetir.Enabled = true;
            btnEntegrasyonVerileriniAktar.Enabled = CardIDErrorCount == 0;
            // SelectedValue is the warehouse code because ValueMember is Depo.
            lblDepoVal.Text = cbOganizations.SelectedValue.ToString();
        }

        /// <summary>
        /// Toggles the column-0 image between the check and unchecked resources. The current state
        /// is found by comparing the image's Flags with those of the check image.
        /// </summary>
        private void dgvEndOfDay_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex != -1 && e.ColumnIndex == 0)
            {
                DataGridViewImageCell cell = (DataGridViewImageCell)dgvEndOfDay.Rows[e.RowIndex].Cells[e.ColumnIndex];
                if (cell.ReadOnly == false)
                {
                    if (((Bitmap)cell.Value).Flags == Properties.Resources.check.Flags)
                    {
                        cell.Value = Properties.Resources._null;
                    }
                    else
                    {
                        cell.Value = Properties.Resources.check;
                    }
                }
            }
        }

        /// <summary>
        /// Checks in order that the combo holds a non-zero id, that the id is in _organizations,
        /// and that the organization has a warehouse code and a currency code. The first failing
        /// check sets Success false with its message; a passing result keeps the Result defaults.
        /// Example: an organization with a blank WarehouseCode fails at the third check with the
        /// warehouse message.
        /// </summary>
        private Result<string?> CheckOrganization(string organizationText)
        {
            Result<string?> result = new Result<string?>();
            int organizationId = organizationText == "" ? 0 : int.Parse(cbOganizations.Text);
            if (organizationId == 0)
            {
                result.Message = "Organizasyon Id Hatası!";
                result.Success = false;
                return result;
            }
            var organization = this._organizations?.FirstOrDefault(x => x.Id == organizationId);
            if (organization is null)
            {
                result.Message = "Organizasyon Bulunamadı!";
                result.Success = false;
                return result;
            }

            if (string.IsNullOrWhiteSpace(organization.WarehouseCode))
            {
                result.Message = "Organizasyon Depo Kodu Bulunamadı";
                result.Success = false;
                return result;
            }

            if (string.IsNullOrWhiteSpace(organization.DefaultCurrencyUnit?.Code))
            {
                result.Message = "Organizasyon Para Birimi Bulunamadı";
                result.Success = false;
                return result;
            }

            return result;
        }

        /// <summary>
        /// Reloads the organization list as InitializeData does, with a status message, but does
        /// not reload the end-of-day grid.
        /// </summary>
        private async void btnOrganizationsRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                EnableControls(enabled: false);

                var tokenResult = await GetToken();
                if (tokenResult.Success == false)
                {
                    _appLogger.ErrorLog(tokenResult.Message, "None", "None");
                    MessageBoxService.ShowError("Token Erişim Hatası!");
                    return;
                }

                Result<List<OrganizationDto>>? organizations = null;
                await WithStatusMessage("Organizasyon bilgileri alınıyor", async () =>
                {
                    var result = await _prisaRelTransactionService.GetOrganizations(tokenResult.Data?.Token);
                    organizations = result;
                });

                if (organizations.Data.CheckRangeDataError() is false)
                {
                    _appLogger.ErrorLog(organizations.Message, "None", "None");
                    MessageBoxService.ShowError("Organizasyon Verisine Ulaşılamadı.");

                    Application.Exit();
                }
                _organizations = organizations.Data;

                // !!! Depoları ComboBox'a doldur !!!
                var organizationList = organizations.Data?
                    .Select(x => new
                    {
                        x.Id,
                        Depo = x.WarehouseCode is null ? "" : x.WarehouseCode
                    })
                    .ToList();

                cbOganizations.ValueMember = "Depo";
                cbOganizations.DisplayMember = "Id";
                cbOganizations.DataSource = organizationList;
            }
            finally
            {
                EnableControls(enabled: true);
            }
        }

        /// <summary>
        /// pnlOps holds the end-of-day grid and the date and action panel, so disabling it disables
        /// those children as well. Each button's own Enabled flag is left as it was set elsewhere.
        /// </summary>
        private void EnableControls(bool enabled)
        {
            pnlOps.Enabled = enabled;
            tabData.Enabled = enabled;
            btnOrganizationsRefresh.Enabled = enabled;
        }

        /// <summary>
        /// Shows the message while action runs and clears it in finally, even when action throws;
        /// the exception still reaches the caller.
        /// </summary>
        private async Task WithStatusMessage(string message, Func<Task> action)
        {
            SetStatusText(message);
            try
            {
                await action();
            }
            finally
            {
                ClearStatusText();
            }
        }

        /// <summary>
        /// The flag is set after the first InitializeData finishes, so later Shown events skip
        /// loading.
        /// </summary>
        private async void frmMain_Shown(object sender, EventArgs e)
        {
            if (!_formShownAtLeastOnce)
            {
                await InitializeData();
            }
            _formShownAtLeastOnce = true;
        }

        /// <summary>
        /// Paints every cell of a row red with white text when its CardID is empty or 0, and white
        /// with black text otherwise. A row or column index of -1 marks header cells, which are
        /// left alone.
        /// </summary>
        private void dgvMaterialTransactions_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            var cardIdValue = dgvMaterialTransactions.Rows[e.RowIndex].Cells["CardID"]?.Value?.ToString();
            var isNegative = string.IsNullOrWhiteSpace(cardIdValue) || cardIdValue == "0";

            e.CellStyle.BackColor = isNegative ? System.Drawing.Color.Red : System.Drawing.Color.White;
            e.CellStyle.ForeColor = isNegative ? System.Drawing.Color.White : System.Drawing.Color.Black;
        }

        /// <summary>
        /// Same rule for sales rows, whose CardID comes only from the mapping because
        /// dgvFillTransactions looks up none for sales.
        /// </summary>
        private void dgvSalesTransactions_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            var cardIdValue = dgvSalesTransactions.Rows[e.RowIndex].Cells["CardID"]?.Value?.ToString();
            var isNegative = string.IsNullOrWhiteSpace(cardIdValue) || cardIdValue == "0";

            e.CellStyle.BackColor = isNegative ? System.Drawing.Color.Red : System.Drawing.Color.White;
            e.CellStyle.ForeColor = isNegative ? System.Drawing.Color.White : System.Drawing.Color.Black;
        }

        /// <summary>
        /// Same rule for payment rows, whose CardID was set by the CASH or BANK lookup.
        /// </summary>
        private void dgvPaymentTransactions_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            var cardIdValue = dgvPaymentTransactions.Rows[e.RowIndex].Cells["CardID"]?.Value?.ToString();
            var isNegative = string.IsNullOrWhiteSpace(cardIdValue) || cardIdValue == "0";

            e.CellStyle.BackColor = isNegative ? System.Drawing.Color.Red : System.Drawing.Color.White;
            e.CellStyle.ForeColor = isNegative ? System.Drawing.Color.White : System.Drawing.Color.Black;
        }
    }
}
