/*
 * Sends parts to the CAD parts library. Save posts one part as JSON to a URL joined from three
 * RestConfig values, and UploadCsvFile hands CSV text to RestEndpoints.
 */
using TELRERIX.Data;
using log4net;
using Newtonsoft.Json;

namespace TELRERIX.Controllers;

internal class LibraryPartController
{
    private static readonly ILog Log = LogManager.GetLogger(typeof(LibraryPartController));

    public LibraryPartController()
    {
        Log.Info("LibraryPartController initialized.");
    }

    public static bool Save(Part part)
    {
        string url = RestConfig.CadLibApiUrl + RestConfig.CadLibApiUriPath + RestConfig.CadLibApiEndpoint_AddPart;

        var result = HttpIo.httpPost(url, JsonConvert.SerializeObject(part));

        // The post's response is logged, and the method returns true whatever that response
        // contains.
        Log.Info($"Adding part to library: {result}");
        return true;
    }

    public static bool UploadCsvFile(string fileContent)
    {
        Log.Info("Uploading CSV file content to parts library.");

        var result = RestEndpoints.UploadLibraryParts(fileContent);
        // Only a "status" value of exactly "200" counts as success.
        if (result["status"] != "200")
        {
            return false;
        }

        Log.Info("Parts imported successfully.");
        return true;
    }
}
