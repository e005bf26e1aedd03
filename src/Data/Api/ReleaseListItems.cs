/*
 * Holds one release-list row deserialized with Newtonsoft.Json, each member bound to the JSON key
 * named in its attribute.
 */
namespace TELRERIX.Data.Api
{
    public class ReleaseListItems
    {
        [Newtonsoft.Json.JsonProperty("Id")]
        public int Id { get; set;  }

        [Newtonsoft.Json.JsonProperty("PartNumber")]
        public string PartNumber;

        [Newtonsoft.Json.JsonProperty("Manufactureer")]
        public string Manufacturer;

        /// <summary>
        /// The required flags are strings, not booleans, so they keep whatever text the JSON holds.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("FootprintRequired")]
        public string FootprintRequired;

        [Newtonsoft.Json.JsonProperty("FootprintName")]
        public string FootprintName;

        [Newtonsoft.Json.JsonProperty("SymbolRequired")]
        public string SymbolRequired;

        [Newtonsoft.Json.JsonProperty("SymbolName")]
        public string SymbolName;
    }
}
