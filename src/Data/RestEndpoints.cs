using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using TELRERIX.Controllers;
using TELRERIX.Data.Api;
using log4net;
using Newtonsoft.Json;
using Path = System.IO.Path;

namespace TELRERIX.Data
{
    internal static class RestEndpoints
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof (RestEndpoints));

        private const int DefaultApiVersion = 3;


        /// <summary>
        /// Prefixes the versioned API base URL to a relative path; an empty path is returned
        /// unchanged so callers get an empty URL rather than a bare base address. With the default
        /// version 3, "app/settings" becomes the base URL for version 3, a slash, then
        /// "app/settings".
        /// </summary>
        private static string GetUrl(string uri, int version = DefaultApiVersion)
        {
            // Only the empty string is passed through; any other value, including one starting
            // with a slash, gets a separator added, so "/ping" yields a double slash after the
            // base.
            return uri == string.Empty ? uri : RestConfig.GetTelrerixApiUrl(version) + "/" + uri;
        }

        public static string Ping()
        {
            Log.Debug("Accessing API Ping endpoint.");
            // The leading slash here produces "base//ping" because GetUrl always inserts its own
            // separator.
            return HttpIo.GetPublicEndpoint(GetUrl("/ping"));
        }

        public static string GetApiVersion()
        {
            Log.Debug("Accessing Api Version endpoint");
            return HttpIo.GetPublicEndpoint(GetUrl("api/version"));
        }

        public static Dictionary<string, string> GetAppSettings()
        {
            Log.Debug("Calling endpoint 'app/settings'.");

            // A null response throws a DataException instead of returning an empty map, so callers
            // must handle failure explicitly.
            var url = GetUrl("app/settings");
            var resp = HttpIo.HttpGetJsonEndpoint(url);
            if (resp != null)
            {
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(resp);
            }
            throw new DataException("Unable to retrieve application settings");
        }

        public static List<Dictionary<string, string>> AddCompany(string companyName, bool active)
        {
            // The active flag is sent as the .NET boolean text "True" or "False" under the key
            // "showInList".
            var payload = new Dictionary<string, string>
            {
                {"companyName", companyName},
                {"showInList", active.ToString()}
            };
            // Any exception from the post is logged and reported as null.
            try
            {
                return HttpIo.httpPost(GetUrl("v3/company"), JsonConvert.SerializeObject(payload));
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                return null;
            }
        }

        public static IEnumerable<Dictionary<string, string>> GetAllCompanies()
        {
            Log.Debug("Accessing Company list endpoint.");
            // The path already carries "api/v4" while GetUrl adds the version 3 base, so the final
            // URL combines both.
            return HttpIo.HttpGet(GetUrl("api/v4/company"));
        }

        public static List<Dictionary<string, string>> GetActiveCompanies()
        {
            Log.Debug("Get a list of active companies.");
            return HttpIo.HttpGet(GetUrl("api/v4/company/active"));
        }

        public static string UpdateCompanyDetails(int key, string payload)
        {
            return HttpIo.httpPut(GetUrl($"v1/company/update/key/{key}"), payload);
        }

        public static bool DeleteCompanyById(int id)
        {
            Log.Debug($"Deleting company #{id}.");
            return HttpIo.httpDelete(GetUrl($"v3/company/{id}"));
        }

        /// <summary>
        ///     Gets a simple record set of all of the part requests in the system along with their related details.
        ///     The resultant data will be used for populating the data view tables.
        /// </summary>
        public static DataTable GetTableDataWithTimekeeping(string activity, string priority, string company)
        {
            // The filter values are appended raw without URL encoding; a value containing a slash
            // or space changes the path segments the server sees.
            return HttpIo.HttpGetDataTable(GetUrl("v2/requests/timekeeping/status") + "/" +
                                           activity + "/priority/" + priority + "/company/" + company);
        }

        /// <summary>
        ///     Gets a simple record set of all of the part requests in the system along with their related details.
        ///     The resultant data will be used for populating the data view tables.
        /// </summary>
        public static DataTable GetRequestStatusTableData(string active, string priority, string company)
        {
            // Same raw path building as the timekeeping query; filters must already be path-safe.
            return HttpIo.HttpGetDataTable(GetUrl("v2/requests/status") + "/" +
                                           active + "/priority/" + priority + "/company/" + company);
        }

        /// <summary>
        ///     Creates a new part request
        /// </summary>
        public static string AddPartRequest(string part)
        {
            var retVal = string.Empty;
            var resp = HttpIo.httpPost(GetUrl("v2/request/part/add"), part);
            // Only the first value of the first returned record is taken; an empty list or an
            // empty first record leaves the result as an empty string.
            if (resp != null && resp.Any() && resp[0].Any())
            {
                retVal = resp[0].First().Value;
            }
            return retVal;
        }

        public static string UpdateRequestDetails(string request)
        {
            return HttpIo.httpPut(GetUrl("api/v4/request"), request);
        }

        public static string RequestUpdate(string request)
        {
            Log.Debug("Update a parts request.");
            var url = GetUrl("v2/requests/update");
            return HttpIo.httpPut(url, request);
        }

        /// <summary>
        ///     Gets a request's part number.
        /// </summary>
        /// <param name="requestId">Request ID.</param>
        /// <returns>Part number as a string.</returns>
        public static string GetRequestPartNumber(int requestId)
        {
            var url = GetUrl($"v3/request/partnumber/{requestId}");
            var resp = HttpIo.HttpGetJsonEndpoint(url);

            Log.Debug($"GetPartNumber returned: {resp}.");
            // A null response maps to an empty string; otherwise the body is expected to be a JSON
            // string literal and is unquoted by deserialising.
            return resp == null ? "" : JsonConvert.DeserializeObject<string>(resp);
        }

        public static bool AddBulkParts(string payload)
        {
            var url = GetUrl("v2/request/part/bulk/add");
            return HttpIo.httpPostJson(url, payload);
        }

        /// <summary>
        ///     Grabs details on a standard release file.
        /// </summary>
        /// <param name="requestId">Request ID.</param>
        /// <returns>Returns a serialized object of the release file stored in the database.</returns>
        public static Dictionary<string, string> GetRequestReleaseFileDetails(int requestId)
        {
            var url = GetUrl($"api/v4/request/release/details/{requestId}");
            var resp = HttpIo.HttpGetJsonEndpoint(url);
            Log.Debug($"GetRequestReleaseFileDetails returned: {resp}.");
            // No null check here, unlike the part number lookup; the deserialiser's handling of a
            // null body decides what the caller gets.
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(resp);
        }

        /// <summary>
        ///     Grabs details of a FPX file.
        /// </summary>
        /// <param name="requestId">Request ID.</param>
        /// <returns>Returns a serialized dictionary of the file details stored in the database.</returns>
        public static Dictionary<string, string> GetRequestFpxFileDetails(int requestId)
        {
            var url = GetUrl($"api/v4/request/fpx/details/{requestId}");
            var resp = HttpIo.HttpGetJsonEndpoint(url);
            Log.Debug($"GetRequestFpxFileDetails returned: {resp}.");
            // Same unchecked deserialisation as the release file details.
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(resp);
        }

        /// <summary>
        ///     Gets the list of archived release files.
        /// </summary>
        /// <returns>The API's JSON response.</returns>
        public static string GetReleaseSymbolZipFileList()
        {
            var url = GetUrl("api/v4/request/release/archive");
            return HttpIo.HttpGetJsonEndpoint(url);
        }

        /// <summary>
        ///     Gets an array of file names from a request ID.
        /// </summary>
        /// <param name="id">Request ID</param>
        /// <returns>Returns JSON containing a Zip file's comments.</returns>
        public static string GetReleaseZipFilenames(int id)
        {
            return HttpIo.HttpGetJsonEndpoint(GetUrl($"api/v4/request/release/zip/filenames/{id}"));
        }


        /// <summary>
        ///     Updates the 'checkout' status of a footprint request.
        /// </summary>
        /// <param name="key">Request record ID.</param>
        /// <param name="payload">The JSON update payload.</param>
        /// <returns>The API's response.</returns>
        public static string UpdatePartCheckOut(int key, string payload)
        {
            Log.Debug($"Updating part {key} check out.");
            return HttpIo.httpPut(GetUrl($"v3/request/checkout/footprint/{key}"), payload);
        }

        /// <summary>
        ///     Updates Request's Schematic component status.
        /// </summary>
        /// <param name="requestId">Request ID</param>
        /// <param name="payload">JSON payload.</param>
        /// <returns>"" upon sucess, or the error message on failure.</returns>
        public static string UpdateSchematicStatus(int requestId, string payload)
        {
            Log.Debug($"Setting schematic component of request '{requestId}'");
            return HttpIo.httpPut(GetUrl($"v3/request/schematic/{requestId}"), payload);
        }

        /// <summary>
        /// Updates the request's footprint status.
        /// </summary>
        /// <param name="requestId">Request's ID.</param>
        /// <param name="payload">JSON payload.</param>
        /// <returns>"" upon sucess, or the error message on failure.</returns>
        public static string UpdateFootprintComponentStage(int requestId, string payload)
        {
            Log.Debug($"Setting footprint component of request '{requestId}'");
            return HttpIo.httpPut(GetUrl($"v3/request/{requestId}/stage"), payload);
        }


        /// <summary>
        ///     Updates the status on the 'Schematic' portion of a request to show that it is done.
        /// </summary>
        /// <param name="key">Request ID.</param>
        /// <param name="status">The value to update the status to.</param>
        /// <returns>Return an empty string upon success or the error message if it fails.</returns>
        public static string UpdatePartRequestSchematicStatus(int key, int status)
        {
            // The key is appended after GetUrl, giving "base/v1/request/part/update/status/{key}"
            // with the status as the single body value.
            var resp = HttpIo.httpPutSingleValue(
                $"{GetUrl("v1/request/part/update/status")}/{key}", status.ToString());
            // A result code of 0 is the only success; any other code yields a fixed message and
            // the detail is left to the log.
            return resp == 0 ? string.Empty : "Unable to update the status. Check error log for details.";
        }


        /// <summary>
        ///     Updates the status of a footprint request to completed.
        /// </summary>
        public static string UpdatePartRequestFootprintStatus(int key, int status)
        {
            var resp = HttpIo.httpPutSingleValue(
                $"{GetUrl("v1/request/part/update/fpstatus")}/{key}", status.ToString());
            // Same success rule as the schematic status update: 0 means success.
            return resp == 0 ? string.Empty : "Unable to update the status. Check error log for details.";
        }

        /// <summary>
        ///     Retrieves a serialized JSON object of the statuses of 'Footprint' and 'schematic' components
        ///     of a part's request.
        /// </summary>
        public static RequestComponentStates GetPartStatusDetails(int requestId)
        {
            // The response is deserialised directly, so a failed request reaches the deserialiser
            // unchecked.
            return
                JsonConvert.DeserializeObject<RequestComponentStates>(HttpIo.HttpGetJsonEndpoint(
                    $"{GetUrl("v3/request/part/status/details")}/{requestId}"));
        }

        /// <summary>
        ///     Gets an existing part request.
        /// </summary>
        public static string GetRequest(int requestId)
        {
            var url = $"{GetUrl("api/v4/request")}/{requestId}";
            return HttpIo.HttpGetJsonEndpoint(url);
        }

        /// <summary>
        ///     Asks the API if a username is available on the User Profile screen.
        /// </summary>
        /// <param name="username">Username to be queried.</param>
        public static string IsUsernameAvailable(string username)
        {
            // The username is escaped, so characters such as a slash or question mark stay in its
            // path segment.
            var url = GetUrl("v3/user/" + Uri.EscapeDataString(username) + "/available");
            var resp = HttpIo.HttpGetJsonEndpoint(url);
            Log.Info("Result is " + resp);
            return resp;
        }

        /// <summary>
        /// Updates Users account information.
        /// </summary>
        public static string UpdateUserAccountDetails(int key, string payload)
        {
            return HttpIo.httpPut(GetUrl($"v1/user/update/key/{key}"), payload);
        }

        /// <summary>
        /// Updates the User's password.
        /// </summary>
        public static string UpdateUserPassword(int key, string payload)
        {
            return HttpIo.httpPut(GetUrl($"v1/user/update/pwd/key/{key}"), payload);
        }

        /// <summary>
        ///     Returns user details for the give user name if found otherwise it returns null.
        /// </summary>
        public static List<Dictionary<string, string>> GetUserByName(string name)
        {
            // Name is appended unencoded, with the same path rules as the availability check.
            return HttpIo.HttpGet(GetUrl("v1/user/get/name/" + name));
        }


        public static List<Dictionary<string, string>> AddNewUser(string userProfile)
        {
            return HttpIo.httpPost(GetUrl("v1/user/add"), userProfile);
        }


        public static bool DeleteUserById(int id)
        {
            return HttpIo.httpDelete($"{GetUrl("v2/remove/user")}/{id}");
        }


        /// <summary>
        ///     Resets a user's password.
        /// </summary>
        /// <param name="payload">Payload for the password reset.</param>
        public static Dictionary<string, string> ForgotPassword(string payload)
        {
            Log.Info("Resetting a user's password");
            // The leading slash yields a double slash after the base URL, as with ping.
            return HttpIo.HttpPutReturnList(GetUrl("/v2/user/forgotPassword"), payload);
        }

        /// <summary>
        ///     Authorise a user for specific users permissions.
        /// </summary>
        /// <param name="authBundle">
        ///     Authorisation webToken.
        /// </param>
        public static Dictionary<string, string> AuthorizeUser(string authBundle)
        {
            Log.Debug("Attempting to authorize user.");
            return HttpIo.HttpPutAuthUser(GetUrl("v3/user/auth"), authBundle);
        }

        /// <summary>
        ///     Gets a library part from the CAD Services API server.
        /// </summary>
        /// <param name="sku">SKU of part to be pulled from the API.</param>
        /// <returns>JSON on success or JSON encoded 'false' on failure.</returns>
        public static string GetLibraryPart(string sku)
        {
            Log.Info("Retrieving part # " + sku + " from the parts library.");
            // This bypasses GetUrl and the TELRERIX API base, building the URL from the separate CAD
            // library settings with a fixed "/v3" segment.
            var apiUrl = RestConfig.CadLibApiUrl + "/v3" + RestConfig.CadLibApiUriPath +
                         RestConfig.CadLibApiEndpoint_GetPart + "/" + sku;
            return HttpIo.HttpGetJsonEndpoint(apiUrl);
        }

        /// <summary>
        ///     Queries the API to search for parts within the parts library.
        /// </summary>
        /// <param name="payload">The payload which includes the search parameters.</param>
        /// <param name="offset">An integer designating the location in the records to begin searching.</param>
        /// <param name="count">An integer showing the numbers of records for the API to return.</param>
        /// <param name="exact">
        ///     0 denotes that the search will be a 'fuzzy match' lookup, 1 denotes that that API should perform
        ///     an exact match.
        /// </param>
        /// <returns>returns the list of matching records</returns>
        public static string SearchLibrary(string payload, int offset = 0, int count = 500, int exact = 0)
        {
            // Offset and count page through results, e.g. offset 500 and count 500 return records
            // 501 to 1000; exact is 0 for fuzzy and 1 for exact match.
            var url = string.Format("v3/lib/search/{0}/{1}/{2}", offset, count, exact);
            return HttpIo.Post(GetUrl(url), payload);
        }

        /// <summary>
        /// Uploads and unzips a parts library file to the server.
        /// </summary>
        /// <param name="parts">A compressed ZIP file containing the part library file.</param>
        /// <returns>Returns a Deserialized object telling how many inserted or failed.</returns>
        public static Dictionary<string, string> UploadLibraryParts(string parts)
        {
            // The response body is deserialised directly, with no check for a failed post.
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(
                HttpIo.Post(GetUrl("api/v4/library/import"), parts));

        }

        /// <summary>
        ///     Uploads a release zip file for a parts request.
        /// </summary>
        /// <param name="file">The file to be uploaded.</param>
        /// <param name="requestId">The database ID of the parts request.</param>
        /// <returns>The upload result code.</returns>
        public static int UploadPartRequestReleaseZipFile(string file, string requestId)
        {
            var url = GetUrl("v2/requests/part/releaseFileUpload") + "/" + requestId;
            return HttpIo.HttpPostFile(url, file);
        }


        public static int UploadPartRequestReleaseFpxFile(string file, string requestId)
        {
            var url = GetUrl("v2/requests/part/releaseFileUploadFpx") + "/" + requestId;
            return HttpIo.HttpPostFile(url, file);
        }


        /// <summary>
        /// Downloads a Released Altium file.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="path">The desired directory to download to.</param>
        /// <returns>The filename the the release file was downloaded to, or an empty string on failure.</returns>
        public static string GetReleaseFile(string id, string path = "")
        {
            // A non-empty path is used only if that directory exists; otherwise the file falls
            // back to the downloads folder, e.g. id 42 becomes "Release_42.zip" there.
            var name = Path.Combine(
                ((path.Length > 0) && Directory.Exists(path)) ? path : Form1Controller.DownloadsDir,
                "Release_" + id) + ".zip";
            // Returns the saved file path on success and an empty string on failure, rather than a
            // bool like the other download methods.
            return HttpIo.DownloadFileArtifact(GetUrl("v2/requests/part/releaseFile") + "/" + id, name)
                ? name
                : "";
        }

        /// <summary>
        /// Downloads a released PADS file.
        /// </summary>
        /// <param name="requestId">Request ID</param>
        /// <param name="path">Desired filename to download to</param>
        /// <returns>True on success, false on failure.</returns>
        public static bool GetReleasedFpxFile(string requestId, string path = "")
        {
            var url = GetUrl("v2/requests/part/releaseFileFpx");
            // Here path is a full file name, not a directory, and it is used without checking that
            // its folder exists.
            var localFile = path.Length > 0 ? path : Path.Combine(Form1Controller.FpxDir, "Release_" + requestId + ".fpx");
            return HttpIo.DownloadFileArtifact(url + "/" + requestId, localFile);
        }

        /// <summary>
        ///     Downloads a released Altium file from the server.
        /// </summary>
        public static bool GetReleasedZipFile(string requestId, string path = "")
        {
            var url = GetUrl("v2/requests/part/releaseFile");
            // As with the FPX download, a given path is treated as the target file name.
            var localFile = path.Length > 0
                ? path
                : Path.Combine(Form1Controller.DownloadsDir, "Release_" + requestId + ".zip");
            return HttpIo.DownloadFileArtifact(url + "/" + requestId, localFile);
        }

        public static string UploadDatasheetFile(string filename, string path)
        {
            var retVal = string.Empty;

            Log.Info("Uploading datasheet " + filename);
            // Disables the Expect: 100-continue handshake process-wide through
            // ServicePointManager, which affects every later request in the application, not just
            // this upload.
            ServicePointManager.Expect100Continue = false;
            
            var uploadUrl = GetUrl("datasheets/upload") + "/" + filename;
            // A post result of 0 is the only success; the returned link is built locally from the
            // configured download base and the file name, not taken from the server response.
            if (HttpIo.HttpPostFile(uploadUrl, path) == 0)
            {
                retVal = RestConfig.DatasheetDownloadURI + "/" + filename;
            }

            return retVal;
        }

        /// <summary>
        /// Queries the API server for a release file status by ID and file type.
        /// </summary>
        /// <returns>Return 'true' on success and 'false' on failure.</returns>
        public static bool GetReleaseFileStatus(string id, string fileType)
        {
            var url = "";
            // File type matching ignores case; any type other than fpx or zip leaves the URL empty
            // and returns false without a request.
            switch (fileType.ToLower())
            {
                case "fpx":
                    url = GetUrl("v2/requests/part/releaseFileFpxStatus");
                    break;
                case "zip":
                    url = GetUrl("v2/requests/part/releaseFileStatus");
                    break;
            }
            if (string.IsNullOrEmpty(url)) return false;
            var resp = HttpIo.httpGet<int>(url + "/" + id, false);
            // Only a server value of exactly 1 counts as success.
            return resp == 1;
        }

        /// <summary>
        ///     Gets a list all manufacturers in the database.
        /// </summary>
        /// <returns>
        ///     Returns a serialized JSON response.  See the documentation in the API gateway repository for
        ///     the /manufacturer endpoint.
        /// </returns>
        public static string GetManufacturers()
        {
            return HttpIo.HttpGetJsonEndpoint(GetUrl("v2/mfg"));
        }

        /// <summary>
        ///     Sends a request to the TELRERIX API to add a new manufacturer to the database.
        /// </summary>
        /// <param name="manufacturer">Manufacturer to be added.</param>
        /// <returns>
        ///     Returns an ID of the newly added Manufacturer.
        /// </returns>
        public static string AddManufacturer(string manufacturer)
        {
            // The manufacturer name is URL-encoded into the path and the body is empty, so names
            // with spaces or slashes stay in one segment.
            return HttpIo.PostEndpoint(GetUrl("v2/mfg") + "/" + WebUtility.UrlEncode(manufacturer),
                string.Empty);
        }

        /// <summary>
        ///     Sends a request to the TELRERIX API to delete a manufacturer from the database.
        /// </summary>
        /// <param name="id">ID of the manufacturer to be removed.</param>
        /// <returns>
        ///     Returns a serialized JSON response. See the documentation in the API gateway repository for
        ///     the /manufacturer endpoint.
        /// </returns>
        public static string DeleteManufacturer(int id)
        {
            return HttpIo.DeleteEndpoint(GetUrl("v2/mfg") + "/" + id.ToString());
        }

        /// <summary>
        /// Sends a request to the TELRERIX API to update a manufacturer's name.
        /// </summary>
        /// <param name="id">ID of the manufacturer to be updated.</param>
        /// <param name="manufacturer">The new manufacturer name.</param>
        /// <returns>
        ///     Returns a serialized JSON response. See the documentation in the API gateway repository for
        ///     the /manufacturer endpoint.
        /// </returns>
        public static string UpdateManufacturer(int id, string manufacturer)
        {
            // The new name is URL-encoded as the last path segment; the body is sent empty.
            return HttpIo.PutEndpoint(GetUrl("v2/mfg") + "/" + id.ToString() + "/" + WebUtility.UrlEncode(manufacturer), string.Empty);
        }

    }
}
