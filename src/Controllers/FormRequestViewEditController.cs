/*
 * Passes view-and-edit operations for part requests to RestEndpoints: request updates, released
 * ZIP and FPX downloads, release status checks and release file details. The results are returned
 * unchanged. AddReleaseItems is the one method with its own logic: it gates access by the current
 * user's roles from MainController.UserProfile and then drives the upload dialog.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TELRERIX.Data;
using TELRERIX.Forms;
using log4net;
using Request = TELRERIX.Data.Request;

namespace TELRERIX.Controllers;

public class FormRequestViewEditController
{
    private static readonly ILog Log = LogManager.GetLogger(typeof(FormRequestViewEditController));

    public static string RestUpdateRequest(string request)
    {
        return RestEndpoints.RequestUpdate(request);
    }

    public static bool GetReleasedFpxFile(string id, string path = "")
    {
        return RestEndpoints.GetReleasedFpxFile(id, path);
    }

    public static bool GetReleasedZipFile(string id, string path = "")
    {
        return RestEndpoints.GetReleasedZipFile(id, path);
    }

    public static string Part_GetReleasedZipFile(string id, string path = "")
    {
        return RestEndpoints.GetReleaseFile(id, path);
    }

    public static readonly string[] ReleaseStatuses = { "Released", "INT_RELEASE", "Ready for QC" };

    /// <summary>
    /// Both status methods call the same endpoint and differ only in the file kind they pass: "zip"
    /// here and "fpx" below.
    /// </summary>
    public static bool Part_GetReleasedFileStatus(string id)
    {
        return RestEndpoints.GetReleaseFileStatus(id, "zip");
    }

    public static bool Part_GetReleasedFileFpxStatus(string id)
    {
        return RestEndpoints.GetReleaseFileStatus(id, "fpx");
    }

    public static bool AddReleaseItems(string id, Request.LibrarianState state)
    {
        // Any one of the three roles is enough. A user with none of them gets false, and the
        // dialog is not shown.
        if (!MainController.UserProfile.IsAdminUser && !MainController.UserProfile.IsCadpartsUser &&
            !MainController.UserProfile.IsLibrarian)
        {
            return false;
        }

        using FormUploadReleasedItems form = new (id, state);
        var dialogResult = form.ShowDialog();
        // Any result other than OK returns false. It is logged as an error only when the form
        // reports Error.
        if (dialogResult != DialogResult.OK)
        {
            if (form.Result == FormUploadReleasedItems.ResultState.Error)
            {
                Log.Error("Dialog encountered an error. Check log file for details.");
            }

            return false;

        }

        if (form.Result == FormUploadReleasedItems.ResultState.Cancel)
        {
            Log.Info("The file dialog was cancelled. No file was uploaded.");
            return false;
        }

        // After an OK dialog that was not cancelled, the return value depends only on the state's
        // flags. It is true only when a schematic or a footprint is required, so a finished upload
        // with neither flag set still returns false.
        return state.SchematicRequired || state.FootprintRequired;
    }

    public static Dictionary<string,string> GetReleaseFileDetails(int requestId)
    {

        return RestEndpoints.GetRequestReleaseFileDetails(requestId);
    }

    public static Dictionary<string, string> GetFpxFileDetails(int requestId)
    {
        return RestEndpoints.GetRequestFpxFileDetails(requestId);
    }
}
