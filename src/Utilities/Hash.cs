using System.Security.Cryptography;
using System.Text;

namespace TELRERIX.Utilities;

/// <summary>
///     One-way protection of secrets sent to the API.
/// </summary>
internal static class Hash
{
    /// <summary>
    ///     Gives the HMAC-SHA256 of the text keyed by the pass phrase, as lower-case hex; the same
    ///     text and pass phrase always give the same value.
    /// </summary>
    public static string Encrypt(string text, string passPhrase)
    {
        using var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(passPhrase));
        return Utilities.ToHex(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)), false);
    }
}
