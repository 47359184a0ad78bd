/*
 * Holds a fixed list of TextData rows, built anew for each instance: five entries, all for
 * language 1 and organization 1.
 */
using System.Collections.Generic;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Seed.Source
{
    public class TextDataDataSet
    {
        /// <summary>
        /// The five rows share the key ADDRESS_TITLE and differ only in their Value text and in
        /// SystemDefinedKey, which runs from 1 to 5.
        /// </summary>
        public List<Entity.TextData> DataSet { get; set; } = new()
            {
                new() { Key="ADDRESS_TITLE", Value="Ev Adresi",SystemDefinedKey=1, LanguageId=1, OrganizationId=1},
                new() { Key="ADDRESS_TITLE", Value="İş Adresi",SystemDefinedKey=2, LanguageId=1, OrganizationId=1 },
                new() { Key="ADDRESS_TITLE", Value="2. Ev Adresi",SystemDefinedKey=3, LanguageId=1, OrganizationId=1 },
                new() { Key="ADDRESS_TITLE", Value="3. Ev Adresi",SystemDefinedKey=4, LanguageId=1, OrganizationId=1 },
                new() { Key="ADDRESS_TITLE", Value="Ofis Adresi",SystemDefinedKey=5, LanguageId=1, OrganizationId=1 },
        };
    }
}
