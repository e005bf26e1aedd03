using Newtonsoft.Json;

namespace TELRERIX.Data.Api
{
    /// <summary>
    /// A data transfer object type that specifies the resulting data set.
    /// </summary>
    internal class NetworkPing
    {
        /// <summary>
        /// Maps the "result" and "message" keys of a ping response.
        /// </summary>
        [JsonProperty("result")]
        public string Result { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
