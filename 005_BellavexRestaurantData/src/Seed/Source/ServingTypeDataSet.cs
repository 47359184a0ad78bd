/*
 * Supplies 35 system-defined serving types with Turkish names. SystemDefinedKey runs from 1
 * through 35 in list order, and every other setting is the same: LanguageId 1, RecordScopeId 1,
 * Deleted and Clone false, SystemDefined true. No entry sets an Id, so the entries differ only by
 * Name and SystemDefinedKey. A property initializer builds the list, so every new
 * ServingTypeDataSet starts with its own list, and the setter can swap it out.
 */
using System.Collections.Generic;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Seed.Source
{
	/// <summary>
	/// RecordScopeId 1 is the same value as the Id of the M entry in RecordScopeDataSet, and
	/// LanguageId 1 equals SystemLanguageId in PelvetroApiConfigDataSet. Changing either number
	/// here without changing the other source puts the values out of step.
	/// </summary>
	public class ServingTypeDataSet
	{
        /// <summary>
        /// The keys are contiguous and unique, so a new entry appended after Şiş takes key 36.
        /// Reusing a key gives two entries the same SystemDefinedKey. Inserting an entry in the
        /// middle means shifting every later key, which changes the key each later name is paired
        /// with. The names contain Turkish letters (ı, ş, ğ, ç, ü, ö), for example Çay Bardağı and
        /// Büyük Boy, and must be matched exactly as written.
        /// </summary>
        public List<ServingType> DataSet{get;set;} = new List<ServingType>{
				new ServingType{Name = "Porsiyon",				LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=1},
				new ServingType{Name = "Atom Ekmek",				LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=2},
				new ServingType{Name = "Tost Ekmek",				LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=3},
				new ServingType{Name = "Tam Ekmek",				LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=4},
				new ServingType{Name = "Yarım Ekmek",				LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=5},
				new ServingType{Name = "Çeyrek Ekmek",				LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=6},
				new ServingType{Name = "Dürüm",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=7},
				new ServingType{Name = "Burger",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=8},
				new ServingType{Name = "Pizza",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=9},
				new ServingType{Name = "Dilim",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=10},
				new ServingType{Name = "Menü",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=11},
				new ServingType{Name = "Tabak",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=12},
				new ServingType{Name = "Küçük Boy",				LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=13},
				new ServingType{Name = "Orta Boy",				LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=14},
				new ServingType{Name = "Büyük Boy",				LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=15},
				new ServingType{Name = "Paket",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=16},
				new ServingType{Name = "Kutu",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=17},
				new ServingType{Name = "Bardak",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=18},
				new ServingType{Name = "Çay Bardağı",				LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=19},
				new ServingType{Name = "Fincan",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=20},
				new ServingType{Name = "Şişe",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=21},
				new ServingType{Name = "Kadeh",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=22},
				new ServingType{Name = "Somun",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=23},
				new ServingType{Name = "Fıçı",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=24},
				new ServingType{Name = "Kase",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=25},
				new ServingType{Name = "Kavanoz",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=26},
				new ServingType{Name = "Tepsi",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=27},
				new ServingType{Name = "Kalıp",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=28},
				new ServingType{Name = "Top",						LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=29},
				new ServingType{Name = "Külah",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=30},
				new ServingType{Name = "Kasa",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=31},
				new ServingType{Name = "Çuval",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=32},
				new ServingType{Name = "Demet",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=33},
				new ServingType{Name = "Demlik",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=34},
				new ServingType{Name = "Şiş",					LanguageId = 1,  Deleted=false, RecordScopeId = 1, Clone = false,SystemDefined=true,SystemDefinedKey=35},
			};

	}
}
