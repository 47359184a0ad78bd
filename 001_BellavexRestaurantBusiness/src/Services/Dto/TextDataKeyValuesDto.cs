/*
 * Groups a single key with a list of its string values.
 */
using System.Collections.Generic;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class TextDataKeyValuesDto
    {
        public string Key { get; set; }

        public List<string> Values { get; set; }


    }
}
