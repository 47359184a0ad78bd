/*
 * Seeds four table statuses with explicit Ids 1 to 4, each holding only a Turkish status text.
 */
using System.Collections.Generic;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Seed.Source
{
	public class TableStatusesDataSet
	{
        public List<TableStatus> DataSet{get;set;} = new List<TableStatus> {
				new TableStatus {
					// These entries set Id directly, while ServingTypeDataSet entries carry only a
					// SystemDefinedKey.
					Id = 1,
					Status = "Boş"
				},
				new TableStatus {
					Id = 2,
					Status = "Dolu"
				},
				new TableStatus {
					Id = 3,
					Status = "Sipariş Alındı"
				},
				new TableStatus {
					Id = 4,
					Status = "Rezerve"
				}
			};
	}
}
