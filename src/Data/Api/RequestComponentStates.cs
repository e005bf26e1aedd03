/*
 * Deserialized component status for a request. The fields start empty, so keys missing from the
 * JSON leave empty values instead of null.
 */
using System.Collections.Generic;
using TELRERIX.Models;
using Newtonsoft.Json;

namespace TELRERIX.Data.Api
{
    internal class RequestComponentStates
    {
        [JsonProperty("status")]
        public string Status = string.Empty;

        [JsonProperty("datasheet")]
        public string Datasheet = string.Empty;

        [JsonProperty("components")]
        public List<ComponentStatus> Components = new List<ComponentStatus>();
    }
}
