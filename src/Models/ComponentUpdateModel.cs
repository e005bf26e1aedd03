namespace TELRERIX.Models;

/// <summary>
///     The change of a component's state sent to the API by a librarian.
/// </summary>
public class ComponentUpdateModel
{
    public string Component { get; set; }
    public int Status { get; set; }
    public string Librarian { get; set; }
}
