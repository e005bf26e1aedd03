using Newtonsoft.Json;

namespace TELRERIX.Data.Api
{
    /// <summary>
    /// A data transfer object specifying how the data received from an endpoint regarding the manufacturer
    /// should be stored.
    /// </summary>
    internal class Manufacturer
    {
        /// <summary>
        /// Maps the lowercase "id" and "company" JSON keys to these properties.
        /// </summary>
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("company")]
        public string Company { get; set; }
    }
}
