/*
 * Holds one default PelvetroApiConfig: central API and every branch flag off, currency and system
 * language Ids 1, error messages in "tr", no company or organization, and marked system defined.
 */
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Seed.Source
{
	public class PelvetroApiConfigDataSet
	{
        public PelvetroApiConfig DataSet{get;set;} = new PelvetroApiConfig {
				CentralApi = false,
				CurrencyUnitId = 1,
				SystemLanguageId = 1,
				ErrorMessageLanguageCode = "tr",
				SystemDefinedCompanyId = null,
				SystemDefinedOrganizationId = null,
				BranchAdminManageCentral = false,
				BranchClonedInCentralApi = false,
				BranchNotProcessInCentralApi = false,
				BranchNotProcessCentralRecord = false,
				BranchNotProcessRecord = false,
				SystemDefined = true
			};

	}
}
