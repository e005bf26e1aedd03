using System.Collections.Generic;
using Newtonsoft.Json;

namespace TELRERIX.Data.Api
{
    internal class ZipFilenames
    {
        [JsonProperty("results")]
        public string Results { get; set; }

        /// <summary>
        /// The JSON key "files" maps to the property named List.
        /// </summary>
        [JsonProperty("files")]
        public List<string> List { get; set; }
    }

    /// <summary>
    /// This is a simple wrapper class around a string. The JSON API is returning
    /// lists of objects as the return value, but the object itself is no more than a wrapper
    /// around a filename string.
    /// </summary>
    public class ReleaseZipFilenamesItems
    {
        [JsonProperty("Filename")]
        public string Filename;
    }
}
