using Newtonsoft.Json;

namespace TELRERIX.Data.Api
{
    /// <summary>
    /// A data transfer object type representing the data received from the API endpoint responsible for showing the
    /// current version of the API.
    /// </summary>
    internal class ApiVersion
    {
        /// <summary>
        /// These properties are static, so Json.NET by default ignores them when deserializing and
        /// the values are shared across the whole process.
        /// </summary>
        [JsonProperty("major")]
        public static int Major { get; set; }

        [JsonProperty("minor")]
        public static int Minor { get; set; }

        [JsonProperty("patch")]
        public static int Patch { get; set; }

        [JsonProperty("raw")]
        public static string Raw { get; set; }
    }
}
