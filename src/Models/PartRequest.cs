namespace TELRERIX.Models;

/// <summary>
///     A part request as IPartRequest handles it.
/// </summary>
internal class PartRequest
{
}
