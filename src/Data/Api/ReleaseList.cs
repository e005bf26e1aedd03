/*
 * Maps a JSON release listing onto a results string, an item count and the entries found under its
 * "data" key.
 */
using System.Collections.Generic;
using TELRERIX.Data.Api;
using Newtonsoft.Json;

namespace TELRERIX.Data.Api
{
    public class ReleaseList
    {
        [JsonProperty("results")]
        public string Results { get; set; }

        [JsonProperty("count")]
        public int Count { get; set; }

        [JsonProperty("data")]
        public List<ReleaseListItems> List { get; set; }
    }
}
