/*
 * Seeds four system-defined tax definitions, Departman 1 to 4, with SystemDefinedKey 1 to 4 and no
 * organization.
 */
using System.Collections.Generic;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Seed.Source
{
	public class TaxDefinitionDataSet
	{
        public List<TaxDefinition> DataSet{get;set;} = new List<TaxDefinition>{
				new TaxDefinition {
					// Tax grows with the key: 0, 1, 8 and 18 for keys 1 to 4. An added entry with
					// the next free key, 5, does not change the existing pairs.
					Name="Departman 1",
					Tax=0,
					SystemDefined=true,
					Deleted=false,
					OrganizationId=null,
					SystemDefinedKey=1
				},
				new TaxDefinition {
					Name="Departman 2",
					Tax=1,
					SystemDefined=true,
					Deleted=false,
					OrganizationId=null,
					SystemDefinedKey=2
				},
				new TaxDefinition {
					Name="Departman 3",
					Tax=8,
					SystemDefined=true,
					Deleted=false,
					OrganizationId=null,
					SystemDefinedKey=3
				},
				new TaxDefinition {
					Name="Departman 4",
					Tax=18,
					SystemDefined=true,
					Deleted=false,
					OrganizationId=null,
					SystemDefinedKey=4
				},
			};
    }
}
