/*
 * Keeps one process-wide list of eight system-defined report templates, plus a helper that loads a
 * template's bytes from resources embedded in the running assembly. The static constructor fills
 * the list once through Generate. DataSet then hands that same list to every caller. Each entry
 * names its embedded file in SeedFileName.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Data.Seed.Source
{
	public static class PelvetroReportDataSet
	{
		private static List<PelvetroReports> _reportTemplates;

		/// <summary>
		/// Runs once, before the first use of any static member, including ReadContentFromResource,
		/// so DataSet is already filled when anyone reads it.
		/// </summary>
		static PelvetroReportDataSet()
		{
			_reportTemplates = new List<PelvetroReports>();
			_reportTemplates = Generate();
		}

		/// <summary>
		/// Copies the whole embedded resource into a new array on every call. Nothing is cached, so
		/// repeated calls read the stream again.
		/// </summary>
		public static byte[] ReadContentFromResource(string name)
		{
			Assembly executing = Assembly.GetExecutingAssembly();
			// For example, the name hesap_fisi.mrt gives the resource path
			// Bellavex.Restaurant.Data.MrtFiles.hesap_fisi.mrt.
			var resourcePath = $@"Bellavex.Restaurant.Data.MrtFiles.{name}";

			// The using block disposes the resource stream after the copy, even when the read
			// throws.
			using (Stream stream = executing.GetManifestResourceStream(resourcePath))
			{
				byte[] fileBytes = new byte[stream.Length];
				stream.Read(fileBytes, 0, fileBytes.Length);
				return fileBytes;
			}
		}
		/// <summary>
		/// Returns the shared list itself, not a copy, so an item that one caller adds, removes or
		/// edits is seen by every later caller in the process.
		/// </summary>
		public static List<PelvetroReports> DataSet
		{
			get { return _reportTemplates; }
		}


		private static List<PelvetroReports> Generate()
		{
			return new List<PelvetroReports>
                {
				new PelvetroReports
				{
					// SystemDefinedKey runs from 1 to 8 with no gaps. Only the two Z report
					// entries, keys 5 and 6, set PrintEndOfDay.
					SystemDefinedKey=1,
					Name="Hesap Fişi",
					ReportCategoryEnum=ReportCategoriesEnum.Receipt,
					ReportTypeEnum=ReportTypesEnum.PaymentReceipt,
					IsTemplate=true,
					SeedFileName="hesap_fisi.mrt",
				},
				new PelvetroReports
				{
					SystemDefinedKey=2,
					Name="Sipariş/İlave Sipariş Fişi",
					ReportCategoryEnum=ReportCategoriesEnum.Receipt,
					ReportTypeEnum=ReportTypesEnum.OrderReceipt,
					IsTemplate=true,
					SeedFileName="siparis_fisi.mrt",
				},
				new PelvetroReports
				{
					SystemDefinedKey=3,
					Name="Gel Al Hesap Fişi",
					ReportCategoryEnum=ReportCategoriesEnum.Receipt,
					ReportTypeEnum=ReportTypesEnum.ComeGetReceipt,
					IsTemplate=true,
					SeedFileName="gelal_hesap_fisi.mrt",
				},
				new PelvetroReports
				{
					SystemDefinedKey=4,
					Name="Paket Hesap Fişi",
					ReportCategoryEnum=ReportCategoriesEnum.Receipt,
					ReportTypeEnum=ReportTypesEnum.PacketReceipt,
					IsTemplate=true,
					SeedFileName="paket_hesap_fisi.mrt",
				},
				new PelvetroReports
				{
					SystemDefinedKey=5,
					Name="Z Raporu Fiş",
					ReportCategoryEnum=ReportCategoriesEnum.ZReport,
					ReportTypeEnum=ReportTypesEnum.ZReport,
					IsTemplate=true,
					PrintEndOfDay=true,
					SeedFileName="gunsonu_raporu.mrt",
				},
				new PelvetroReports
				{
					SystemDefinedKey=6,
					Name="Z Raporu A4",
					ReportCategoryEnum=ReportCategoriesEnum.ZReport,
					ReportTypeEnum=ReportTypesEnum.ZReportA4,
					IsTemplate=true,
					PrintEndOfDay=true,
					SeedFileName="gunsonu_raporu_a4.mrt",
				},
				new PelvetroReports
				{
					SystemDefinedKey=7,
					Name="Self Servis Hesap Fişi",
					ReportCategoryEnum=ReportCategoriesEnum.Receipt,
					ReportTypeEnum=ReportTypesEnum.SelfServiceReceipt,
					IsTemplate=true,
					SeedFileName="self_servis_hesap_fisi.mrt",
				},
				new PelvetroReports
				{
					SystemDefinedKey=8,
					Name="Serbest Sipariş Fişi",
					ReportCategoryEnum=ReportCategoriesEnum.Receipt,
					ReportTypeEnum=ReportTypesEnum.NamedServiceReceipt,
					IsTemplate=true,
					SeedFileName="serbest_siparis_hesap_fisi.mrt",
				},

				};
		}
	}
}
