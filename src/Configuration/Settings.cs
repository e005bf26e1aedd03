/*
 * Holds fixed application settings: a web address for custom form templates and the default
 * template file name.
 */
namespace TELRERIX.Configuration;

/// <summary>
///     Contains application settings.
/// </summary>
public static class Settings
{
    #region LOCATIONS

    public static string CustomFormTemplateUrl { get; } = "https://www.vendor.example/cadlibrarian";

    public static string DefaultFormTemplateName { get; } = "Default_Part.xml";

    #endregion
}
