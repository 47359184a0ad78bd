/*
 * Manages per-organization report designs stored as byte content in the PelvetroReports table, and
 * renders end-of-day Z reports for printing. Shared templates have no organization and are flagged
 * IsTemplate. Seeding copies them into an organization, and SyncContent later pulls a template's
 * content back over an organization's copy with the same SystemDefinedKey. Read and write methods
 * all go through _GetAsync, so an organization can read its own reports and any template but the
 * write paths refuse to change templates. Write operations open their own context and transaction
 * wrapper, commit only after SaveChangesAsync reports rows written, and roll back on any
 * exception. Print_ZReport gathers end-of-day summaries, binds them into a Stimulsoft report
 * loaded from stored JSON, renders it and queues the packed result in the printer report log.
 */
using System.Data.Common;
using System.Text;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Validations;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Data.Common;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services;

public class PelvetroReportsService
{
    private readonly ValidatorManager _validator;
    /// <summary>
    /// Each method creates its own context from this factory and disposes it before returning, so
    /// no context or tracked entity is shared between calls.
    /// </summary>
    private readonly DbContextFactory _factory;
    private readonly ReportService _reportService;
    private readonly PaymentTransactionService _paymentTransactionService;
    private readonly SalesTransactionService _salesTransactionService;
    private readonly MaterialTransactionService _materialTransactionService;
    private readonly PrinterReportLogService _printerReportLogService;
    private readonly Restaurant.Business.Services.IncomeExpense.IncomeExpenseService _incomeExpenseService;
    private readonly IMapper _mapper;

    public PelvetroReportsService(ValidatorManager validator,
        DbContextFactory factory,
        ReportService reportService,
        PaymentTransactionService paymentTransactionService,
        SalesTransactionService salesTransactionService,
        MaterialTransactionService materialTransactionService,
        PrinterReportLogService printerReportLogService,
        IncomeExpense.IncomeExpenseService incomeExpenseService,
        IMapper mapper)
    {
        _validator = validator;
        _factory = factory;
        _reportService = reportService;
        _paymentTransactionService = paymentTransactionService;
        _salesTransactionService = salesTransactionService;
        _materialTransactionService = materialTransactionService;
        _printerReportLogService = printerReportLogService;
        _incomeExpenseService = incomeExpenseService;
        _mapper = mapper;
        // StiLicense.Key is a static setting, so every construction of this service reassigns the
        // same process-wide value before any report is rendered.
        Stimulsoft.Base.StiLicense.Key = "YOUR_STIMULSOFT_LICENSE_KEY";
    }

    /// <summary>
    /// Standalone seeding entry point: it wraps the context-taking overload in its own transaction,
    /// rolls back if anything throws and rethrows so the caller still sees the failure.
    /// </summary>
    public async Task SeedForOrganizationAsync(int organizationId)
    {
        await using var ctx = _factory.CreateDbContext();
        var tx = ctx.BeginTransactionWrapper();
        try
        {
            await SeedForOrganizationAsync(ctx, organizationId);
            await tx.CommitAsync();
        }
        catch
        {
            await tx.RollbackAsync();
            throw;
        }
    }

    /// <summary>
    /// Seeds within a context the caller owns, so callers that already hold a transaction can
    /// include seeding in it. Nothing here commits a transaction; only SaveChangesAsync runs at the
    /// end.
    /// </summary>
    public async Task SeedForOrganizationAsync(PrisarelContext ctx, int organizationId)
    {
        // Validated before any use because this overload is public and receives the context from
        // outside.
        ProcessCheckManager.RaiseConditionalError(ctx == null, ErrorTypeEnum.DataValidationFailed);

        var organization = await ctx.Organizations.FirstOrDefaultAsync(o => o.Id == organizationId);
        ProcessCheckManager.RaiseConditionalError(organization == null, ErrorTypeEnum.OrganizationNotFound);


        // The organization key is only generated once; an existing key is never replaced. The
        // update is saved by the same SaveChangesAsync as the copied reports.
        if (organization!.Key == null)
        {
            organization.Key = Guid.NewGuid();
            ctx.Update(organization);
        }

        // Templates are read untracked so each instance can be edited and added as a new row
        // without the context treating it as a change to the template itself.
        var templates = await ctx.PelvetroReports.Where(x => x.IsTemplate && x.OrganizationId == null)
            .AsNoTracking()
            .ToListAsync();

        var orgReports = await ctx.PelvetroReports.Where(x => x.OrganizationId == organizationId)
            .ToListAsync();

        foreach (var template in templates)
        {
            // A template is skipped when the organization already has a report with its
            // SystemDefinedKey, so running the seed again adds only templates introduced since the
            // last run.
            if (orgReports.Any(x => x.SystemDefinedKey == template.SystemDefinedKey))
            {
                continue;
            }

            // Resetting Id to 0 lets the database assign a new identity when the row is inserted.
            // Without it the insert would reuse the template's key.
            template.Id = 0;
            template.CreateDate = DateTime.Now;
            template.UpdateDate = null;
            template.IsTemplate = false;
            template.OrganizationId = organizationId;
            await ctx.AddAsync(template);
        }

        await ctx.SaveChangesAsync();
    }

    /// <summary>
    /// Builds one filtered query from optional parameters, then either pages it or returns every
    /// match, mapped to base DTOs without content.
    /// </summary>
    public async Task<ServiceResult<List<PelvetroReportBaseDto>>> ListAllAsync(PelvetroReportListAllParams prm, int organizationId)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        var result = new ServiceResult<List<PelvetroReportBaseDto>>();

        var ctx = _factory.CreateDbContext();
        try
        {
            // IsTemplate picks the scope: null returns the organization's reports plus every
            // template, true returns only templates, and false returns only the organization's own
            // reports. The other filters are added only when their parameter is set, and Name is a
            // substring match.
            var whereCase = ctx.PelvetroReports.AsNoTracking()
                .WhereIf(prm.IsTemplate == null, x => x.OrganizationId == organizationId || x.IsTemplate)
                .WhereIf(prm.IsTemplate == true, x => x.IsTemplate)
                .WhereIf(prm.IsTemplate == false, x => x.OrganizationId == organizationId)
                .WhereIf(prm.Id > 0, x => x.Id == prm.Id)
                .WhereIf(prm.SystemDefinedKey != null, x => x.SystemDefinedKey == prm.SystemDefinedKey)
                .WhereIf(prm.Name != null, x => x.Name.Contains(prm.Name))
                .WhereIf(prm.ReportType != null, x => x.ReportTypeEnum == (ReportTypesEnum?)prm.ReportType)
                .WhereIf(prm.ReportCategory != null,
                    x => x.ReportCategoryEnum == (ReportCategoriesEnum?)prm.ReportCategory)
                .WhereIf(prm.Deleted != null, x => x.Deleted == prm.Deleted)
                .WhereIf(prm.PrintEndOfDay != null, x => x.PrintEndOfDay == prm.PrintEndOfDay);

            // When Pagination is set, GetPaginatedAsync applies the paging values from the same
            // params object and its pagination data is copied into the result.
            if (prm.Pagination)
            {
                var paginationResult = await ctx.GetPaginatedAsync(whereCase, prm);
                result.LoadFromPaginationResult(new PaginationResult<List<PelvetroReportBaseDto>>
                {
                    Data = _mapper.Map<List<PelvetroReportBaseDto>>(paginationResult.Data),
                    Pagination = paginationResult.Pagination
                });
            }
            else
            {
                var entities = await whereCase.ToListAsync();
                result.Data = _mapper.Map<List<PelvetroReportBaseDto>>(entities);
            }
        }

        finally
        {
            // The context is disposed in finally, so it is released on both the return and the
            // exception paths.
            await ctx.DisposeAsync();
        }

        return result;
    }

    public async Task<ServiceResult<PelvetroReportBaseDto>> GetAsync(int id, int organizationId)
    {
        var ctx = _factory.CreateDbContext();
        try
        {
            var entity = await _GetAsync(ctx, id, organizationId);
            var result = new ServiceResult<PelvetroReportBaseDto> { Data = _mapper.Map<PelvetroReportBaseDto>(entity) };
            return result;
        }
        finally
        {
            await ctx.DisposeAsync();
        }
    }

    /// <summary>
    /// Maps to the DTO that carries the report content, then stores it in the base-typed result.
    /// Callers get the content, while GetAsync returns the same report without it.
    /// </summary>
    public async Task<ServiceResult<PelvetroReportBaseDto>> GetContentAsync(int id, int organizationId)
    {
        var ctx = _factory.CreateDbContext();
        try
        {
            var entity = await _GetAsync(ctx, id, organizationId);
            var result = new ServiceResult<PelvetroReportBaseDto>
            { Data = _mapper.Map<PelvetroReportWithBase64ContentDto>(entity) };
            return result;
        }
        finally
        {
            await ctx.DisposeAsync();
        }
    }

    /// <summary>
    /// Shared lookup used by the read, update and clone paths. It returns the row if it belongs to
    /// the organization or is any template, and raises ReportNotFound otherwise. The entity is
    /// untracked, so callers that modify it must attach it with Update before saving.
    /// </summary>
    private async Task<PelvetroReports> _GetAsync(PrisarelContext ctx, int id, int organizationId)
    {
        ProcessCheckManager.CheckIdError(id);
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        var entity = await ctx.PelvetroReports.AsNoTracking()
            .Where(x => x.Id == id)
            .Where(x => x.OrganizationId == organizationId || x.IsTemplate)
            .FirstOrDefaultAsync();
        ProcessCheckManager.CheckGetError(entity, ErrorTypeEnum.ReportNotFound);

        return entity!;
    }

    /// <summary>
    /// Creates a custom report for the organization, optionally copying content and settings from
    /// an existing report. Validation and the name check run before the try, so their errors are
    /// thrown. Failures inside the try are returned as DataSaveFailed instead.
    /// </summary>
    public async Task<ServiceResult<PelvetroReportBaseDto>> Create(PelvetroReportCreateDto dto, int organizationId)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        ProcessCheckManager.CheckValidation(_validator.Validate<PelvetroReportCreateValidator>(dto));
        // Runs in a separate context of its own, before this method's transaction starts.
        await CheckNameAlreadyExistsAsync(dto.Name, organizationId);

        ServiceResult<PelvetroReportBaseDto> result = new ServiceResult<PelvetroReportBaseDto>();
        await using var ctx = _factory.CreateDbContext();
        var tx = ctx.BeginTransactionWrapper();
        try
        {
            var entity = new PelvetroReports
            {
                Name = dto.Name,
                ReportCategoryEnum = ReportCategoriesEnum.Customer,
                ReportTypeEnum = ReportTypesEnum.Custom,
                CreateDate = DateTime.Now,
                OrganizationId = organizationId,
                IsTemplate = false
            };

            // A null, zero or negative CloneFromReportId creates an empty report with the Customer
            // category and Custom type defaults.
            if (dto.CloneFromReportId is > 0)
            {
                // The clone source may be a template as well as one of the organization's reports,
                // because _GetAsync accepts both.
                var clonedReport = await _GetAsync(ctx, dto.CloneFromReportId.Value, organizationId);

                entity.Content = clonedReport.Content;
                entity.ClonedFromId = clonedReport.Id;

                // copy other props
                entity.ReportCategoryEnum = clonedReport.ReportCategoryEnum;
                entity.ReportTypeEnum = clonedReport.ReportTypeEnum;
                entity.PrintEndOfDay = clonedReport.PrintEndOfDay;
                entity.SeedFileName = clonedReport.SeedFileName; // we can specify the reports which include in seeding systema
            }

            await ctx.AddAsync(entity);
            // A save that writes no rows counts as a failure, which rolls the transaction back
            // through the catch below.
            ProcessCheckManager.RaiseConditionalError(await ctx.SaveChangesAsync() == 0, ErrorTypeEnum.DataSaveFailed);

            await tx.CommitAsync();
            result.Data = _mapper.Map<PelvetroReportBaseDto>(entity);
        }
        catch (Exception e)
        {
            // Every exception in the try, including ReportNotFound from the clone lookup, reaches
            // the caller only as DataSaveFailed; the original exception is only logged.
            result.ErrorCode = ErrorTypeEnum.DataSaveFailed;
            Serilog.Log.Error(e, "Can not create report");
            await tx.RollbackAsync();
        }

        return result;
    }

    /// <summary>
    /// Replaces the stored content of one of the organization's reports with the decoded base64
    /// payload and returns the report with its content.
    /// </summary>
    public async Task<ServiceResult<PelvetroReportWithBase64ContentDto>> UpdateContent(
        PelvetroReportUpdateContentDto dto, int organizationId)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        ProcessCheckManager.CheckValidation(_validator.Validate<PelvetroReportUpdateContentValidator>(dto));

        ServiceResult<PelvetroReportWithBase64ContentDto> result = new ServiceResult<PelvetroReportWithBase64ContentDto>();

        await using var ctx = _factory.CreateDbContext();
        var tx = ctx.BeginTransactionWrapper();
        try
        {
            var entity = await _GetAsync(ctx, dto.Id, organizationId);
            ProcessCheckManager.RaiseConditionalError(entity.IsTemplate, ErrorTypeEnum.TemplateUpdateNotAllowed);

            // Malformed base64 makes FromBase64String throw, which the catch turns into
            // DataSaveFailed before anything is saved.
            entity.Content = Convert.FromBase64String(dto.ContentBase64);

            // Update attaches the untracked entity from _GetAsync and marks it modified. Without
            // it SaveChangesAsync would write nothing and the zero-row check would fail.
            ctx.Update(entity);
            ProcessCheckManager.RaiseConditionalError(await ctx.SaveChangesAsync() == 0, ErrorTypeEnum.DataSaveFailed);

            await tx.CommitAsync();
            result.Data = _mapper.Map<PelvetroReportWithBase64ContentDto>(entity);
        }
        catch (Exception e)
        {
            result.ErrorCode = ErrorTypeEnum.DataSaveFailed;
            Serilog.Log.Error(e, "Can not create report");
            await tx.RollbackAsync();
        }

        return result;
    }

    /// <summary>
    /// Overwrites an organization report's content, category and type with those of the shared
    /// template that has the same SystemDefinedKey. Templates themselves cannot be the target.
    /// </summary>
    public async Task<ProcessResult> SyncContent(int id, int organizationId)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        ServiceResult<PelvetroReportWithBase64ContentDto> result = new ServiceResult<PelvetroReportWithBase64ContentDto>();

        await using var ctx = _factory.CreateDbContext();
        var tx = ctx.BeginTransactionWrapper();
        try
        {
            var targetEntity = await _GetAsync(ctx, id, organizationId);
            ProcessCheckManager.RaiseConditionalError(targetEntity.IsTemplate, ErrorTypeEnum.TemplateUpdateNotAllowed);

            // Only templates with no owning organization can be the source, so a template copied
            // into an organization is never used here.
            var sourceEntity = await ctx.PelvetroReports.FirstOrDefaultAsync(x =>
                x.SystemDefinedKey == targetEntity.SystemDefinedKey
                && x.IsTemplate
                && x.Organization == null);
            ProcessCheckManager.RaiseConditionalError(sourceEntity == null, ErrorTypeEnum.TemplateNotFound);

            targetEntity.Content = sourceEntity!.Content;
            targetEntity.UpdateDate = DateTime.Now;
            targetEntity.ReportCategoryId = sourceEntity.ReportCategoryId;
            targetEntity.ReportCategoryEnum = sourceEntity.ReportCategoryEnum;
            targetEntity.ReportTypeId = sourceEntity.ReportTypeId;
            targetEntity.ReportTypeEnum = sourceEntity.ReportTypeEnum;

            ctx.Update(targetEntity);
            ProcessCheckManager.RaiseConditionalError(await ctx.SaveChangesAsync() == 0, ErrorTypeEnum.DataSaveFailed);

            await tx.CommitAsync();
            result.Data = _mapper.Map<PelvetroReportWithBase64ContentDto>(targetEntity);
        }
        catch (Exception e)
        {
            result.ErrorCode = ErrorTypeEnum.DataSaveFailed;
            Serilog.Log.Error(e, "Can not synchronize report from system defined template");
            await tx.RollbackAsync();
        }

        // Only the error code of the internal result is passed on. The mapped DTO in result.Data
        // is discarded.
        return result.ErrorCode.HasValue ? ProcessResult.Error(result.ErrorCode.Value) : ProcessResult.Success();
    }

    /// <summary>
    /// Applies optional changes to name, deleted flag and PrintEndOfDay. Unlike the other write
    /// methods, it rethrows after rollback, so callers get the exception rather than a result
    /// carrying an error code.
    /// </summary>
    public async Task<ServiceResult<object>> UpdateDetails(PelvetroReportUpdateDetailsDto dto, int organizationId)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        ProcessCheckManager.CheckValidation(_validator.Validate<PelvetroReportUpdateDetailsValidator>(dto));
        await CheckNameAlreadyExistsAsync(dto.Name, organizationId, dto.Id);

        ServiceResult<object> result = new ServiceResult<object>();

        await using var ctx = _factory.CreateDbContext();
        var tx = ctx.BeginTransactionWrapper();
        try
        {
            var entity = await _GetAsync(ctx, dto.Id, organizationId);
            ProcessCheckManager.RaiseConditionalError(entity.IsTemplate, ErrorTypeEnum.TemplateUpdateNotAllowed);

            // Checked before any field is changed, so Receipt-category reports reject a
            // PrintEndOfDay value even when it is false.
            if (dto.PrintEndOfDay != null)
            {
                ProcessCheckManager.RaiseConditionalError(entity.ReportCategoryEnum == ReportCategoriesEnum.Receipt,
                    ErrorTypeEnum.NotEndOfDayReport);
            }

            // A null, empty or whitespace name leaves the current name unchanged. The earlier
            // uniqueness check still runs with whatever value was sent.
            if (!string.IsNullOrWhiteSpace(dto.Name))
            {
                entity.Name = dto.Name;
            }

            if (dto.Deleted != null)
            {
                entity.Deleted = dto.Deleted.Value;
            }

            if (dto.PrintEndOfDay != null)
            {
                entity.PrintEndOfDay = dto.PrintEndOfDay.Value;
            }

            ctx.Update(entity);
            ProcessCheckManager.RaiseConditionalError(await ctx.SaveChangesAsync() == 0, ErrorTypeEnum.DataSaveFailed);

            await tx.CommitAsync();
            // ReturnBase64Content of null or false returns the base DTO; only true returns the DTO
            // with content, which is why Data is typed as object.
            result.Data = dto.ReturnBase64Content != true
                ? _mapper.Map<PelvetroReportBaseDto>(entity)
                : _mapper.Map<PelvetroReportWithBase64ContentDto>(entity);
        }
        catch (Exception e)
        {
            result.ErrorCode = ErrorTypeEnum.DataSaveFailed;
            Serilog.Log.Error(e, "Can not update report");
            await tx.RollbackAsync();
            throw;
        }

        return result;
    }

    /// <summary>
    /// Check name exists or not
    /// </summary>
    /// <param name="name"></param>
    /// <param name="organizationId"></param>
    /// <param name="id"></param>
    private async Task CheckNameAlreadyExistsAsync(string name, int organizationId, int id = 0)
    {
        // Opens a short-lived context of its own, separate from any transaction in the calling
        // method.
        await using var context = _factory.CreateDbContext();

        // With id 0, as in Create, every report of the organization is compared. A non-zero id
        // excludes that report, so renaming report 5 to its current name passes. Templates have no
        // organization and are never compared, and deleted reports still count.
        var q = await context.PelvetroReports.Where(x => id == 0 || x.Id != id)
            .Where(x => x.Name == name)
            .Where(x => x.OrganizationId == organizationId)
            .FirstOrDefaultAsync();

        if (q != null)
            ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.NameAlreadyExists);
    }

    public async Task<ProcessResult> DeleteAsync(int id, int organizationId)
    {
        // check id
        ProcessCheckManager.CheckIdError(id);
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        var context = _factory.CreateDbContext();

        try
        {
            var result = new ProcessResult();
            // Unlike _GetAsync, this lookup only matches the organization's own reports, so
            // templates can never be deleted here.
            var data = await context.PelvetroReports.FirstOrDefaultAsync(x => x.Id == id
                                                                         && x.OrganizationId == organizationId);
            // control id 
            ProcessCheckManager.CheckGetError(data, ErrorTypeEnum.ReportNotFound);
            // Only reports in the Customer or ZReport categories may be deleted; any other
            // category raises CanNotDeleteReceiptReport.
            ProcessCheckManager.RaiseConditionalError(data!.ReportCategoryEnum != ReportCategoriesEnum.Customer
                                                      && data.ReportCategoryEnum != ReportCategoriesEnum.ZReport,
                ErrorTypeEnum.CanNotDeleteReceiptReport);

            // The row is soft-deleted through the context helper. A false status is turned into an
            // error by CheckDeleteError.
            result.Status = await context.SoftDeleteAndLogChangesAsync(data);

            ProcessCheckManager.CheckDeleteError(result.Status);
            return result;
        }
        finally
        {
            await context.DisposeAsync();
        }
    }

    /// <summary>
    /// Renders the chosen Z report design for one end-of-day period and queues the packed document
    /// for the given printer.
    /// </summary>
    public async Task<ProcessResult> Print_ZReport(PelvetroReportPrintZReportDto data, int organizationId)
    {
        // Status starts true and is returned unchanged. Any failure along the way surfaces as a
        // thrown exception instead.
        var result = new ProcessResult { Status = true };

        var context = _factory.CreateDbContext();
        try
        {
            var prm = new SumReportParams
            {
                EndOfDayId = data.EndOfDayId
            };

            // Z report dizaynını tapırıq
            var report = await context.PelvetroReports
                .Where(x => x.Id == data.ReportId)
                .Where(x => x.OrganizationId == organizationId)
                .Where(x => x.ReportTypeId == 20 || x.ReportTypeId == 21)
                .Where(x => x.ReportCategoryId == 2)
                .Where(x => !x.Deleted)
                .FirstOrDefaultAsync();

            // The design must belong to the organization, have ReportTypeId 20 or 21 and
            // ReportCategoryId 2, and not be soft-deleted. Any other id comes back as
            // ReportNotFound.
            ProcessCheckManager.RaiseConditionalError(report == null, ErrorTypeEnum.ReportNotFound);


            // Some summaries take the params object and others take the end-of-day id directly.
            // The calls run one after another and each result's Data is bound to the report below.
            var ordersSum = await _reportService.SumOrderPaymentSummary(prm, organizationId);
            var orderTypeSum = await _reportService.SumOrderTypePayment(data.EndOfDayId, organizationId);
            var tableOrdersSum = await _reportService.SumTableOrderPaymentSummary(prm, organizationId);
            var tableGroupSum = await _reportService.SumTableGroupOrderPaymentSummary(prm, organizationId);
            var employeeOrdersSum = await _reportService.SumEmployeeOrderPaymentSummary(prm, organizationId);
            var courierOrdersSum = await _reportService.SumCourierOrderPaymentSummary(prm, organizationId);
            var reportGroupOrdersSum = await _reportService.SumReportGroupOrderPaymentSummary(data.EndOfDayId, organizationId);
            // Əvvəlki gün üçün qonaqların verdiyi məbləğ və qalıq 
            var paymentMethodsSum = await _reportService.SumPaymentMethodSummary(prm, organizationId);
            // Bu data ilə məhsul və məhsulun sayını çəkirəm 
            var orderProductSum = await _reportService.SumOrderProductSummary(data.EndOfDayId, organizationId);

            // Məlumatların alınması
            var paymentTransaction =
                await _paymentTransactionService.GetAllAsync(data.EndOfDayId, organizationId);
            // The transferred open-order amount is wrapped in an object with an Amount property so
            // it can be registered as a data source named handoverTransaction.
            var openOrderPayments = new
            {
                Amount = await _paymentTransactionService.GetOpenOrderPaymentsTransferredFromEndOfDayAsync(data.EndOfDayId, organizationId)
            };
            var salesTransaction =
                await _salesTransactionService.GetAllAsync(data.EndOfDayId, organizationId);
            var materialTransaction =
                await _materialTransactionService.GetAllAsync(data.EndOfDayId, organizationId);
            // The income and expense filter carries only the end-of-day id.
            var incomeExpense = await _incomeExpenseService
                .GetSumAsync(new IncomeExpense.Params.IncomeExpenseSumFilter
                {
                    EndOfDayId = data.EndOfDayId
                });

            // MRT faylını yükləyirik
            var reportData = Encoding.UTF8.GetString(report!.Content);
            // The stored content is UTF-8 JSON that LoadFromJson reads into a fresh report object.
            var stiReport = Stimulsoft.Report.StiReport.CreateNewDashboard();
            stiReport.LoadFromJson(reportData);
            // Clearing the dictionary drops the data sources saved with the design, so only the
            // data registered below is used when the dictionary is synchronized.
            stiReport.Dictionary.Clear();

            //Datalaro yaradilmiz reporta qosuruq
            stiReport.RegData("ordersSum", ordersSum.Data);
            // The names registered here must match the data source names the design refers to.
            stiReport.RegData("orderTypeSum", orderTypeSum.Data);
            stiReport.RegData("tableOrdersSum", tableOrdersSum.Data);
            stiReport.RegData("tableGroupSum", tableGroupSum.Data);
            stiReport.RegData("employeeOrdersSum", employeeOrdersSum.Data);
            stiReport.RegData("courierOrdersSum", courierOrdersSum.Data);
            stiReport.RegData("reportGroupOrdersSum", reportGroupOrdersSum.Data);
            stiReport.RegData("paymentMethodsSum", paymentMethodsSum.Data);
            stiReport.RegData("orderProductSum", orderProductSum.Data);
            stiReport.RegData("paymentTransaction", paymentTransaction.Data);
            stiReport.RegData("salesTransaction", salesTransaction.Data);
            stiReport.RegData("materialTransaction", materialTransaction.Data);
            stiReport.RegData("handoverTransaction", openOrderPayments);
            stiReport.RegData("incomeAndExpenses", incomeExpense.Data);

            // Synchronizing builds the dictionary's data sources and columns from the registered
            // objects; it has to run after every RegData call and before rendering.
            await stiReport.Dictionary.SynchronizeAsync();
            // Renders without showing progress, which suits a server-side call.
            stiReport.Render(false);

            byte[] documentBytes;

            // The rendered document is saved in packed form, then base64-encoded for storage in
            // the printer report log.
            documentBytes = stiReport.SavePackedDocumentToByteArray();

            string base64Document = Convert.ToBase64String(documentBytes);

            // Alinan printerin datalari aliriq
            var printer =
                await context.Printers.FirstOrDefaultAsync(x => x.Id == data.PrinterId
                                                                && x.OrganizationId == organizationId);

            // render edilen reportu davam edir
            var FileData = new PrinterReportLogCreateDto()
            {
                PrinterName = printer!.PrinterName,
                ClientUuid = printer.ClientUUID,
                MrtContent = base64Document,
                MrtName = report.Name,
                ReportTypeId = report.ReportTypeId
            };
            // Printer name and client UUID come from the organization's printer row, and are
            // stored with the report name and type so the log entry identifies where and what to
            // print.
            await _printerReportLogService.PrinterReportLogAddAsync(FileData);

            return result;
        }

        finally
        {
            // The context is disposed whether the method returns or throws; the collaborating
            // services do not use this context.
            await context.DisposeAsync();
        }
    }
}
