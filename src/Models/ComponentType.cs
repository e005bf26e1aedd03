namespace TELRERIX.Models;

/// <summary>
///  Known component types.
/// </summary>
public enum ComponentType
{
    /// <summary>
    /// The two component kinds a part request can include.
    /// </summary>
    Schematic,
    Footprint
}
