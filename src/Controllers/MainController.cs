using System;
using System.Configuration;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using TELRERIX.Data;
using TELRERIX.Data.Api;
using TELRERIX.Data.Request;
using TELRERIX.Profile;
using TELRERIX.Utilities;
using log4net;
using Newtonsoft.Json;
using static TELRERIX.Controllers.NetworkController;

namespace TELRERIX.Controllers;

/// <summary>
///     The purpose of this class is to set up the controllers on server and client for handling user requests.
/// </summary>
internal class MainController
{
    /// <summary>
    /// Shared logger for every MainController instance; all members that log here are static.
    /// </summary>
    private static readonly ILog Log = LogManager.GetLogger(typeof(MainController));
    private static int _apiVersion = 2;

    [Obsolete("Automatic client updates has been disabled.")]
    private static bool _hasDeclinedUpdate;

    /// <summary>
    ///     Creates a new <see cref="MainController" /> object.
    /// </summary>
    public MainController()
    {
        // Appended to the process-wide ServicePointManager callback, so it affects every HTTPS
        // request the application makes, not just this controller's.
        ServicePointManager.ServerCertificateValidationCallback +=
            delegate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
            {
                // A certificate is accepted only when the platform reported no SSL policy errors.
                return sslPolicyErrors == SslPolicyErrors.None;
            };
        ApplicationPackageDevDownloadUrl = "https://www.vendor.example/telrerix-dev";
        ApplicationPackageProdDownloadUrl = "https://vendor.example/software/telrerix-software";
    }

    /// <summary>
    /// Read by InitRest to decide whether version 3 endpoints are enabled.
    /// </summary>
    public static int ApiVersion
    {
        get => _apiVersion;
        set
        {
            // The setter logs each change so the active API version shows up in the log.
            Log.Info($"Setting Rest API version to {value}");
            _apiVersion = value;
        }
    }

    /// <summary>
    ///     Gets or sets the instance of the user profile.
    /// </summary>
    /// <value>Returns an instance of UserProfile.</value>
    public static UserProfile UserProfile { get; set; }

    /// <summary>
    ///     Initializes the Rest API.
    /// </summary>
    public static void InitRest()
    {
        // Sets the static REST configuration; call this before any RestEndpoints call that reads
        // these values.
        Log.Info($"Initializing {Application.ProductName} v{Application.ProductVersion}.");
        RestConfig.TelrerixApiHostname = ConfigurationManager.AppSettings["TelrerixApiHostname"] ?? "api.vendor.example";
        RestConfig.Protocol = ConfigurationManager.AppSettings["Protocol"] ?? "https";
        RestConfig.TelreRixApiUriPath = "/";
        RestConfig.CadLibApiHostname = ConfigurationManager.AppSettings["CadLibApiHostname"] ?? "api.vendor.example";

        // Base URLs are built from Protocol and hostname, so both must be assigned before these
        // two lines run.
        RestConfig.TelrerixApiUrl = RestConfig.Protocol + "://" + RestConfig.TelrerixApiHostname;
        RestConfig.CadLibApiUrl = RestConfig.Protocol + "://" + RestConfig.CadLibApiHostname;
        RestConfig.DatasheetDownloadURI = RestConfig.TelrerixApiUrl + "/cadlib/datasheets";
        RestConfig.CadLibApiUriPath = "/cadlib";
        RestConfig.CadLibApiEndpoint_AddPart = "/addPart";
        RestConfig.CadLibApiEndpoint_GetPart = "/part";

        // Version 3 adjustments are applied after the base URLs and paths are set.
        if (ApiVersion == 3) RestConfig.EnableApiVersion3();

        Log.Info($"CADQuest API URL is {RestConfig.TelrerixApiUrl}{RestConfig.TelreRixApiUriPath}");
        Log.Info($"CadLib API URL is {RestConfig.CadLibApiUrl}{RestConfig.CadLibApiUriPath}/");
    }

    /// <summary>
    ///     Updates the current client side user profile.
    /// </summary>
    /// <param name="accountName">Account name associated with the user profile.</param>
    /// <param name="id">User identified.</param>
    /// <param name="name">Name as it relates to the account on file.</param>
    /// <param name="email">Work email address.</param>
    /// <param name="telephone">Work phone number.</param>
    /// <param name="companyName">Name of employer.</param>
    /// <param name="companyId">Unique identifier of the employer.</param>
    /// <param name="appVersion">Current version of software client.</param>
    /// <param name="primaryRole">User role.</param>
    public static void UpdateUserProfile(string accountName, int id, string name, string email, string telephone,
        string companyName, int companyId, string appVersion, string primaryRole, bool locked)
    {
        UserProfile.AccountName = accountName;
        UserProfile.Id = id;
        UserProfile.Name = name;
        UserProfile.Email = email;
        UserProfile.PhoneNumber = telephone;
        UserProfile.Company.Id = companyId;
        UserProfile.Company.Name = companyName;
        UserProfile.CadQuestVersion = appVersion;
        UserProfile.PrimaryRole = primaryRole;
        UserProfile.IsAccountLocked = locked;
    }

    /// <summary>
    /// Later calls that dereference UserProfile, such as IsCustomerUser and IsCurrentUser, need it
    /// to be set again first.
    /// </summary>
    public static void ClearUserProfile()
    {
        UserProfile = null;
    }

    /// <summary>
    /// A customer user is one that has neither of the two profile roles checked here.
    /// </summary>
    public static bool IsCustomerUser()
    {
        return !UserProfile.IsAdminUser && !UserProfile.IsCysavexUser;
    }

    private string ApplicationPackageProdDownloadUrl { get; }

    private string ApplicationPackageDevDownloadUrl { get; }

    /// <summary>
    ///     Gets information about a library part by SKU.
    /// </summary>
    public static FpxData GetPart(string sku)
    {
        if (string.IsNullOrEmpty(sku)) return null;
        var response = RestEndpoints.GetLibraryPart(sku);
        // HttpGetJsonEndpoint answers a 404 with a body that starts with its "404" status.
        return !response.StartsWith("{\"status\": \"404\"") ? JsonConvert.DeserializeObject<FpxData>(response) : null;
    }

    /// <summary>
    ///     Checks if a footprint request is in the state that requires
    ///     a skeleton footprint be downloaded by the requestor.
    /// </summary>
    public static bool IsSkeletonFpxRequired(DataGridViewRow row)
    {
        var footprintState = LibrarianState.GetFootprintStatus(row);
        return footprintState == RequestStatusCodes.StatusRequested;
    }

    /// <summary>
    ///     Gets the next status of the component for checking out based on the component passed in by context.
    /// </summary>
    /// <param name="row">Selected row in a DataGridView object.</param>
    /// <param name="component">Component name footprint or schematic</param>
    /// <returns>Returns string containing the next status code text.</returns>
    [Obsolete("Support for the old style check out and check in buttons is deprecated and will be removed soon.")]
    public static string GetNextCheckoutStatus(DataGridViewRow row, string component)
    {
        // Matching ignores case; any other component name falls through and yields an empty
        // string.
        switch (component.ToLower())
        {
            case "footprint":
            {
                var curFootprintState = LibrarianState.GetFootprintStatus(row);
                // Requested moves to Checked Out, and Ready for QC moves to QC Reviewing; other
                // states return "".
                if (curFootprintState == RequestStatusCodes.StatusRequested)
                    return RequestStatusCodes.GetValueFromKey(RequestStatusCodes.StatusCheckedOut);
                if (curFootprintState == RequestStatusCodes.StatusQcReady)
                    return RequestStatusCodes.GetValueFromKey(RequestStatusCodes.StatusQcReviewing);
                break;
            }
            case "schematic":
            {
                var curSchematicState = LibrarianState.GetSchematicStatus(row);
                if (curSchematicState == RequestStatusCodes.StatusRequested)
                    return RequestStatusCodes.GetValueFromKey(RequestStatusCodes.StatusCheckedOut);
                if (curSchematicState == RequestStatusCodes.StatusQcReady)
                    return RequestStatusCodes.GetValueFromKey(RequestStatusCodes.StatusQcReviewing);
                break;
            }
        }

        return "";
    }

    /// <summary>
    ///     Gets the next status of the component for checking in based on the component passed in by context.
    /// </summary>
    /// <param name="row">Selected row in a DataGridView object.</param>
    /// <param name="component">Component name footprint or schematic</param>
    /// <returns>Returns string containing the next status code text.</returns>
    [Obsolete("Support for the old style check out and check in buttons is deprecated and will be removed soon.")]
    public static string GetNextCheckInStatus(DataGridViewRow row, string component)
    {
        switch (component.ToLower())
        {
            case "footprint":
            {
                var curFootprintState = LibrarianState.GetFootprintStatus(row);
                // Checked Out moves to Ready for QC, and QC Reviewing moves to QC Okay; other
                // states return "".
                if (curFootprintState == RequestStatusCodes.StatusCheckedOut)
                    return RequestStatusCodes.GetValueFromKey(RequestStatusCodes.StatusQcReady);
                if (curFootprintState == RequestStatusCodes.StatusQcReviewing)
                    return RequestStatusCodes.GetValueFromKey(RequestStatusCodes.StatusQcOk);
                break;
            }
            case "schematic":
            {
                var curSchematicState = LibrarianState.GetSchematicStatus(row);
                if (curSchematicState == RequestStatusCodes.StatusCheckedOut)
                    return RequestStatusCodes.GetValueFromKey(RequestStatusCodes.StatusQcReady);
                if (curSchematicState == RequestStatusCodes.StatusQcReviewing)
                    return RequestStatusCodes.GetValueFromKey(RequestStatusCodes.StatusQcOk);
                break;
            }
        }

        return "";
    }

    /// <summary>
    /// Compares the given name with the profile account name, ignoring case under the current
    /// culture; UserProfile must be set.
    /// </summary>
    public static bool IsCurrentUser(string user)
    {
        return string.Equals(user, UserProfile.AccountName, StringComparison.CurrentCultureIgnoreCase);
    }
}
