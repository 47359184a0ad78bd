/*
 * Seeds three RecordScope rows with Ids 1 to 3 and the short names M, MS and S, none of them
 * marked deleted.
 */
using System.Collections.Generic;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Seed.Source
{
	public class RecordScopeDataSet
	{
        public List<RecordScope> DataSet{get;set;} = new List<RecordScope>{
				new RecordScope {Id = 1, Name="M",Deleted=false},
				new RecordScope {Id = 2, Name="MS",Deleted=false},
				new RecordScope {Id = 3, Name="S",Deleted=false}
			};
	}
}
