using System.Drawing;
using System.Globalization;
using System.Resources;

namespace TELRERIX.Properties;

/// <summary>
///     The images of the application, read from Resources.resx.
/// </summary>
internal static class Resources
{
    private static ResourceManager _resourceManager;

    internal static ResourceManager ResourceManager =>
        _resourceManager ??= new ResourceManager("TELRERIX.Properties.Resources", typeof(Resources).Assembly);

    internal static CultureInfo Culture { get; set; }

    internal static Bitmap button_download => (Bitmap)ResourceManager.GetObject("button_download", Culture);

    internal static Bitmap button_download_flipped => (Bitmap)ResourceManager.GetObject("button_download_flipped", Culture);

    internal static Bitmap DownloadZip => (Bitmap)ResourceManager.GetObject("DownloadZip", Culture);

    internal static Bitmap DownloadZip_flipped => (Bitmap)ResourceManager.GetObject("DownloadZip_flipped", Culture);

    internal static Bitmap DownloadFPX => (Bitmap)ResourceManager.GetObject("DownloadFPX", Culture);

    internal static Bitmap DownloadFPX_flipped => (Bitmap)ResourceManager.GetObject("DownloadFPX_flipped", Culture);

    internal static Bitmap base_checkmark_32 => (Bitmap)ResourceManager.GetObject("base_checkmark_32", Culture);
}
