/*
 * Holds a user's account details and answers each role flag by comparing PrimaryRole, ignoring
 * case, with one fixed name.
 */
using System;

namespace TELRERIX.Profile;

/// <summary>
///     The account details of a user; the role flags are read from PrimaryRole.
/// </summary>
public class UserProfile
{
    public string AccountName { get; set; }
    public int Id { get; set; }
    public string Name { get; set; }
    public string Email { get; set; }
    public string PhoneNumber { get; set; }
    /// <summary>
    /// Get-only, so callers set Company.Name rather than replace the object.
    /// </summary>
    public Company Company { get; } = new Company();
    public string CadQuestVersion { get; set; }
    public string PrimaryRole { get; set; }
    public bool IsAccountLocked { get; set; }

    public bool IsAdminUser => IsRole("Admin");
    public bool IsCysavexUser => IsRole("Cysavex");
    public bool IsCadpartsUser => IsRole("CadParts");
    public bool IsLibrarian => IsRole("Librarian");

    private bool IsRole(string role)
    {
        // A null PrimaryRole gives false for every flag; "admin" counts as Admin.
        return string.Equals(PrimaryRole, role, StringComparison.OrdinalIgnoreCase);
    }
}
