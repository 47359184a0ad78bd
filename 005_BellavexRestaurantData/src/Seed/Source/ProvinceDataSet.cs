/*
 * Supplies the province seed rows: 81 Province entries with explicit Ids 1 through 81, each with
 * an upper-case Turkish name, and all sharing CountryId 1. A property initializer builds the list,
 * so each new ProvinceDataSet gets a fresh list, and the public setter lets a caller replace it
 * whole. Nothing here sorts, validates or deduplicates. Ids and names are taken exactly as
 * written, so changing an Id changes the key under which that name is seeded.
 */
using System.Collections.Generic;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Seed.Source
{
	/// <summary>
	/// Unlike PelvetroReportDataSet, nothing here is static. Two instances start with separate
	/// lists, so adding to or removing from one instance's DataSet leaves the other's untouched,
	/// unless a caller assigns the same list to both through the setter.
	/// </summary>
	public class ProvinceDataSet
	{
        /// <summary>
        /// The Id order does not follow the names alphabetically. Id 33 MERSİN sits between ISPARTA
        /// (32) and İSTANBUL (34), Id 46 KAHRAMANMARAŞ follows MANİSA (45), and Ids 68 to 81 start
        /// again at AKSARAY after ZONGULDAK (67), so a new or moved entry cannot get its Id by
        /// sorting. The names use Turkish capitals such as İ, Ş, Ğ and Ç. Upper-casing "istanbul"
        /// with the invariant culture gives ISTANBUL, which does not equal İSTANBUL here; the tr-TR
        /// culture gives the matching form.
        /// </summary>
        public List<Province> DataSet{get;set;} = new List<Province>{
				new Province() { Id = 1, Name = "ADANA", CountryId = 1 },
				new Province() { Id = 2, Name = "ADIYAMAN", CountryId = 1 },
				new Province() { Id = 3, Name = "AFYONKARAHİSAR", CountryId = 1 },
				new Province() { Id = 4, Name = "AĞRI", CountryId = 1 },
				new Province() { Id = 5, Name = "AMASYA", CountryId = 1 },
				new Province() { Id = 6, Name = "ANKARA", CountryId = 1 },
				new Province() { Id = 7, Name = "ANTALYA", CountryId = 1 },
				new Province() { Id = 8, Name = "ARTVİN", CountryId = 1 },
				new Province() { Id = 9, Name = "AYDIN", CountryId = 1 },
				new Province() { Id = 10, Name = "BALIKESİR", CountryId = 1 },
				new Province() { Id = 11, Name = "BİLECİK", CountryId = 1 },
				new Province() { Id = 12, Name = "BİNGÖL", CountryId = 1 },
				new Province() { Id = 13, Name = "BİTLİS", CountryId = 1 },
				new Province() { Id = 14, Name = "BOLU", CountryId = 1 },
				new Province() { Id = 15, Name = "BURDUR", CountryId = 1 },
				new Province() { Id = 16, Name = "BURSA", CountryId = 1 },
				new Province() { Id = 17, Name = "ÇANAKKALE", CountryId = 1 },
				new Province() { Id = 18, Name = "ÇANKIRI", CountryId = 1 },
				new Province() { Id = 19, Name = "ÇORUM", CountryId = 1 },
				new Province() { Id = 20, Name = "DENİZLİ", CountryId = 1 },
				new Province() { Id = 21, Name = "DİYARBAKIR", CountryId = 1 },
				new Province() { Id = 22, Name = "EDİRNE", CountryId = 1 },
				new Province() { Id = 23, Name = "ELAZIĞ", CountryId = 1 },
				new Province() { Id = 24, Name = "ERZİNCAN", CountryId = 1 },
				new Province() { Id = 25, Name = "ERZURUM", CountryId = 1 },
				new Province() { Id = 26, Name = "ESKİŞEHİR", CountryId = 1 },
				new Province() { Id = 27, Name = "GAZİANTEP", CountryId = 1 },
				new Province() { Id = 28, Name = "GİRESUN", CountryId = 1 },
				new Province() { Id = 29, Name = "GÜMÜŞHANE", CountryId = 1 },
				new Province() { Id = 30, Name = "HAKKARİ", CountryId = 1 },
				new Province() { Id = 31, Name = "HATAY", CountryId = 1 },
				new Province() { Id = 32, Name = "ISPARTA", CountryId = 1 },
				new Province() { Id = 33, Name = "MERSİN", CountryId = 1 },
				new Province() { Id = 34, Name = "İSTANBUL", CountryId = 1 },
				new Province() { Id = 35, Name = "İZMİR", CountryId = 1 },
				new Province() { Id = 36, Name = "KARS", CountryId = 1 },
				new Province() { Id = 37, Name = "KASTAMONU", CountryId = 1 },
				new Province() { Id = 38, Name = "KAYSERİ", CountryId = 1 },
				new Province() { Id = 39, Name = "KIRKLARELİ", CountryId = 1 },
				new Province() { Id = 40, Name = "KIRŞEHİR", CountryId = 1 },
				new Province() { Id = 41, Name = "KOCAELİ", CountryId = 1 },
				new Province() { Id = 42, Name = "KONYA", CountryId = 1 },
				new Province() { Id = 43, Name = "KÜTAHYA", CountryId = 1 },
				new Province() { Id = 44, Name = "MALATYA", CountryId = 1 },
				new Province() { Id = 45, Name = "MANİSA", CountryId = 1 },
				new Province() { Id = 46, Name = "KAHRAMANMARAŞ", CountryId = 1 },
				new Province() { Id = 47, Name = "MARDİN", CountryId = 1 },
				new Province() { Id = 48, Name = "MUĞLA", CountryId = 1 },
				new Province() { Id = 49, Name = "MUŞ", CountryId = 1 },
				new Province() { Id = 50, Name = "NEVŞEHİR", CountryId = 1 },
				new Province() { Id = 51, Name = "NİĞDE", CountryId = 1 },
				new Province() { Id = 52, Name = "ORDU", CountryId = 1 },
				new Province() { Id = 53, Name = "RİZE", CountryId = 1 },
				new Province() { Id = 54, Name = "SAKARYA", CountryId = 1 },
				new Province() { Id = 55, Name = "SAMSUN", CountryId = 1 },
				new Province() { Id = 56, Name = "SİİRT", CountryId = 1 },
				new Province() { Id = 57, Name = "SİNOP", CountryId = 1 },
				new Province() { Id = 58, Name = "SİVAS", CountryId = 1 },
				new Province() { Id = 59, Name = "TEKİRDAĞ", CountryId = 1 },
				new Province() { Id = 60, Name = "TOKAT", CountryId = 1 },
				new Province() { Id = 61, Name = "TRABZON", CountryId = 1 },
				new Province() { Id = 62, Name = "TUNCELİ", CountryId = 1 },
				new Province() { Id = 63, Name = "ŞANLIURFA", CountryId = 1 },
				new Province() { Id = 64, Name = "UŞAK", CountryId = 1 },
				new Province() { Id = 65, Name = "VAN", CountryId = 1 },
				new Province() { Id = 66, Name = "YOZGAT", CountryId = 1 },
				new Province() { Id = 67, Name = "ZONGULDAK", CountryId = 1 },
				new Province() { Id = 68, Name = "AKSARAY", CountryId = 1 },
				new Province() { Id = 69, Name = "BAYBURT", CountryId = 1 },
				new Province() { Id = 70, Name = "KARAMAN", CountryId = 1 },
				new Province() { Id = 71, Name = "KIRIKKALE", CountryId = 1 },
				new Province() { Id = 72, Name = "BATMAN", CountryId = 1 },
				new Province() { Id = 73, Name = "ŞIRNAK", CountryId = 1 },
				new Province() { Id = 74, Name = "BARTIN", CountryId = 1 },
				new Province() { Id = 75, Name = "ARDAHAN", CountryId = 1 },
				new Province() { Id = 76, Name = "IĞDIR", CountryId = 1 },
				new Province() { Id = 77, Name = "YALOVA", CountryId = 1 },
				new Province() { Id = 78, Name = "KARABÜK", CountryId = 1 },
				new Province() { Id = 79, Name = "KİLİS", CountryId = 1 },
				new Province() { Id = 80, Name = "OSMANİYE", CountryId = 1 },
				new Province() { Id = 81, Name = "DÜZCE", CountryId = 1 },
			};
	}
}
