using System.Text;

namespace TELRERIX.Utilities;

/// <summary>
///     Small helpers shared by the data classes.
/// </summary>
internal static class Utilities
{
    /// <summary>
    ///     Writes the bytes as hexadecimal text, in upper case when <paramref name="upperCase" /> is set.
    /// </summary>
    public static string ToHex(byte[] bytes, bool upperCase)
    {
        var result = new StringBuilder(bytes.Length * 2);
        foreach (var b in bytes) result.Append(b.ToString(upperCase ? "X2" : "x2"));
        return result.ToString();
    }
}
