using Newtonsoft.Json;

namespace TELRERIX.Data.Api
{
    /// <summary>
    /// A data transfer object type representing the data received from the API endpoint responsible for showing the
    /// current version of the API.
    /// </summary>
    internal class ApiVersion
    {
        [JsonProperty("major")]
        public int Major { get; set; }

        [JsonProperty("minor")]
        public int Minor { get; set; }

        [JsonProperty("patch")]
        public int Patch { get; set; }

        [JsonProperty("raw")]
        public string Raw { get; set; }
    }
}
