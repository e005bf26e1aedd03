using Newtonsoft.Json;
using System.Collections.Generic;

namespace TELRERIX.Data.Api
{
    /// <summary>
    /// Defines what is returned from de/serializing the
    /// set read-write-designer-status api request object.
    /// </summary>
    public class RequestResult
    {
        /// <summary>
        /// With no name given, each field uses its own name as the JSON key.
        /// </summary>
        [JsonProperty]
        public string Status;

        [JsonProperty]
        public string Message;

        [JsonProperty]
        public List<string> Errors;
    }
}
