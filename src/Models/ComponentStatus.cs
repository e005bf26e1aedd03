using Newtonsoft.Json;

namespace TELRERIX.Models;

/// <summary>
///     The work state of one component of a part request, as GetPartStatusDetails lists it.
/// </summary>
public class ComponentStatus
{
    [JsonProperty("type")]
    public ComponentType Type { get; set; }

    [JsonProperty("required")]
    public bool Required { get; set; }

    [JsonProperty("state")]
    public int State { get; set; }

    [JsonProperty("librarian")]
    public string Librarian { get; set; }

    [JsonProperty("file")]
    public string File { get; set; }
}
