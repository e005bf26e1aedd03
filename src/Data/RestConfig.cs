/*
 * Holds process-wide settings for the API and library hosts, endpoint paths and protocol in static
 * properties, and a static flag switches the legacy path lookup to API version 3.
 */
namespace TELRERIX.Data
{
    static class RestConfig
    {
        public static string TelrerixApiHostname { get; set; }
        public static string TelrerixApiUrl { get; set; }

        /// <summary>
        /// The version argument is not consulted, so every version gets TelrerixApiUrl.
        /// </summary>
        public static string GetTelrerixApiUrl(int version) {
            return TelrerixApiUrl;
        }

        [System.Obsolete("The API site is now always accessed at the root level")]
        public static string TelreRixApiUriPath { get; set; }
        [System.Obsolete("The library site is now a separate URL. This property is no longer used.")]
        public static string GetTelreRixApiUriPath(int version) {
            // Only when the flag is on and version is 3 does this return "/"; version 2, or
            // version 3 with the flag off, falls back to TelreRixApiUriPath.
            if (ApiVersion3Enabled && version == 3) {
                return "/";
            }
            return TelreRixApiUriPath;
        }

        public static string CadLibApiHostname { get; set; }
        public static string CadLibApiUrl { get; set; }
        public static string CadLibApiUriPath { get; set; }

        public static string CadLibApiEndpoint_GetPartByPartNumber { get; set; }
        public static string CadLibApiEndpoint_AddPart { get; set; } = "/addPart";
        public static string CadLibApiEndpoint_GetPart { get; set; } = "/part";
        public static string DatasheetDownloadURI { get; set; } = "/cadlib/datasheets";

        static bool ApiVersion3Enabled = false;
        public static string Protocol = "http";

        public static void EnableApiVersion3() { ApiVersion3Enabled = true; }
        public static void DisableApiVersion3() { ApiVersion3Enabled = false; }
    }
}
