namespace TELRERIX.Profile;

/// <summary>
///     A customer company as the API lists it.
/// </summary>
public class Company
{
    public int Id { get; set; }
    public string Name { get; set; }
    public bool Active { get; set; }
}
