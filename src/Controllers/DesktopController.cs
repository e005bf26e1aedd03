/*
 * Turns librarian button presses on part-request rows into status changes sent through other
 * controllers, and supplies helpers that format date cells and open datasheets. A button label
 * reaches ProcessSchematicLibrarianEvent or ProcessFootprintLibrarianEvent, which picks check-in,
 * check-out or release from the text. Each handler loads a LibrarianState for the request and may
 * check the current user, gather release files or open the datasheet. It then posts the new status
 * and reports the outcome as a DesktopErrors value. ProcessStageUpdate instead lets the user
 * choose any status in a dialog and applies it to each component the selected row marks as
 * required. The four predicates answer from a LibrarianState alone, without further calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TELRERIX.Data;
using TELRERIX.Data.Request;
using TELRERIX.Forms;
using TELRERIX.Models;
using TELRERIX.Profile;
using log4net;

namespace TELRERIX.Controllers
{
    internal class DesktopController
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(DesktopController));

        /// <summary>
        /// Maps request field keys to display headers, for example LogicRequired to "SYM Required"
        /// and FootprintRequired to "FP Required", the two header names ProcessStageUpdate reads
        /// from the selected row.
        /// </summary>
        public static Dictionary<string, string> PartReqColConverterInverted { get; } = new Dictionary<string, string>()
        {
            {"ReqDate","Request Date"},{"ContactName","Contact Name"},{"ContactEmail","Contact Email"},
            {"ptM","Manufacturer"},{"ptPN","Part Number"},{"ptCC","Case Code"},
            {"LogicRequired","SYM Required"},{"LogicName","SYM Name"},{"Status","SYM Status"},{"Librarian","SYM Librarian"},
            {"FootprintRequired","FP Required"},{"ptFN","FP Name"},{"FootprintStatus","FP Status"},{"FootprintLibrarian","FP Librarian"},{"FootprintStatusDate","FP Stat Date"},
            {"ptLD","Logical Description"},
            {"ptD","Datasheet"},{"SubDate","SYM Stat Date"},{"InternalPN","Customer Request No."},
            {"ReqOrigin","Request Origin"},{"ProjectName","Program Name"},
            {"fpDelDate","FP Delivery"},{"schDelDate","SYM Delivery"},{"schTime","SYM Time"},
            {"fpTime","FP Time"},{"qcTime","QC Time"},{"threeDTime","3D Time"}
        };

        /// <summary>
        /// Outcome codes of the librarian handlers. LibrarianMismatch means someone other than the
        /// assigned designer or an admin tried to check in. ArtifactFailure means release files
        /// were not added. ApiError means the state lookup failed or the update was rejected.
        /// FpxFileConversion means a first footprint checkout could not produce its FPX file.
        /// UnknownButtonLabel means the label matched no action.
        /// </summary>
        public enum DesktopErrors
        {
            NoError,
            LibrarianMismatch,
            ApiError,
            ArtifactFailure,
            UnknownButtonLabel,
            FpxFileConversion
        }

        /// <summary>
        /// Rewrites a date cell value as a two-digit year, month and day joined by hyphens. Setting
        /// FormattingApplied makes the grid show that text instead of its own rendering.
        /// </summary>
        public static void ShortFormDateFormat(DataGridViewCellFormattingEventArgs formatting)
        {
            // A null value is left alone, so the grid formats the empty cell itself.
            if (formatting.Value == null)
            {
                return;
            }

            try
            {
                var dt = DateTime.Parse(formatting.Value.ToString());
                var shortForm = dt.ToString("yy-MM-dd");
                formatting.Value = shortForm;
                formatting.FormattingApplied = true;
            }
            catch (FormatException)
            {
                // When DateTime.Parse rejects the text, the value stays as it was.
                // FormattingApplied false lets the grid use its default formatting, and only a log
                // entry records the failure.
                formatting.FormattingApplied = false;
                Log.Error("Date formatting error in ShortFormDateFormat.");
            }
        }

        /// <summary>
        /// True only for a loaded request whose schematic is required and is in CheckedOut or
        /// QcReviewing. A RequestId of 0 means no state was loaded and always gives false.
        /// </summary>
        public static bool IsSchematicCheckedOut(LibrarianState state)
        {
            if (state.RequestId == 0) return false;
            return state.SchematicRequired &&
                   (state.SchematicStatus == RequestStatusCodes.StatusCheckedOut ||
                    state.SchematicStatus == RequestStatusCodes.StatusQcReviewing);
        }

        /// <summary>
        /// Footprint counterpart of IsSchematicCheckedOut, reading the footprint flag and status
        /// instead.
        /// </summary>
        public static bool IsFootprintCheckedOut(LibrarianState state)
        {
            if (state.RequestId == 0) return false;
            return state.FootprintRequired &&
                   (state.FootprintStatus == RequestStatusCodes.StatusCheckedOut ||
                    state.FootprintStatus == RequestStatusCodes.StatusQcReviewing);
        }

        /// <summary>
        /// A schematic can be checked out from Requested, Reuse, QcReady, QcChangesRequired or
        /// QcOk. A component that is not required never can, whatever its status.
        /// </summary>
        public static bool LibrarianCanCheckOutSchematic(LibrarianState state)
        {
            if (state.RequestId == 0) return false;
            return state.SchematicRequired &&
                   (state.SchematicStatus == RequestStatusCodes.StatusRequested ||
                    state.SchematicStatus == RequestStatusCodes.StatusReuse ||
                    state.SchematicStatus == RequestStatusCodes.StatusQcReady ||
                    state.SchematicStatus == RequestStatusCodes.StatusQcChangesRequired ||
                    state.SchematicStatus == RequestStatusCodes.StatusQcOk);
        }

        /// <summary>
        /// Same rule as LibrarianCanCheckOutSchematic, applied to the footprint.
        /// </summary>
        public static bool LibrarianCanCheckOutFootprint(LibrarianState state)
        {
            if (state.RequestId == 0) return false;
            return state.FootprintRequired &&
                   (state.FootprintStatus == RequestStatusCodes.StatusRequested ||
                    state.FootprintStatus == RequestStatusCodes.StatusReuse ||
                    state.FootprintStatus == RequestStatusCodes.StatusQcReady ||
                    state.FootprintStatus == RequestStatusCodes.StatusQcChangesRequired ||
                    state.FootprintStatus == RequestStatusCodes.StatusQcOk);
        }

        /// <summary>
        /// Tests the upper-cased label for IN, then OUT, then RELEASE, and the first match wins.
        /// "Check In" goes to check-in, "Check Out" (which contains no IN) to check-out, and
        /// "Release" to release. Any other text is logged and returned as UnknownButtonLabel.
        /// </summary>
        public static DesktopErrors ProcessSchematicLibrarianEvent(int requestId, string label)
        {
            if (label.ToUpper().Contains("IN"))
            {
                return CheckInSchematicComponent(requestId);
            }

            if (label.ToUpper().Contains("OUT"))
            {
                return CheckOutSchematicComponent(requestId);
            }

            if (label.ToUpper().Contains("RELEASE"))
            {
                return ReleaseSymbolComponent(requestId);
            }

            Log.Warn($"Schematic button click received a text label '{label}'.");
            return DesktopErrors.UnknownButtonLabel;
        }

        /// <summary>
        /// The steps run in a fixed order: load state, confirm the user, collect release files,
        /// then post the next status. A failure at any step returns before the status changes, so
        /// no check-in is recorded without its release files.
        /// </summary>
        private static DesktopErrors CheckInSchematicComponent(int requestId)
        {
            Log.Info($"Checking in a schematic component for request '{requestId}'.");
            var state = new LibrarianState(requestId);
            if (state.RequestId == 0)
            {
                return DesktopErrors.ApiError;
            }

            // Only the schematic's assigned designer or an admin may check it in; anyone else gets
            // LibrarianMismatch.
            if (!MainController.IsCurrentUser(state.SchematicDesigner) && !MainController.UserProfile.IsAdminUser)
            {
                return DesktopErrors.LibrarianMismatch;
            }

            // A false result from AddReleaseItems ends the check-in with ArtifactFailure and
            // leaves the status unchanged.
            if (!FormRequestViewEditController.AddReleaseItems(requestId.ToString(), state))
            {
                Log.Info($"User cancelled the artifact upload dialog.");
                return DesktopErrors.ArtifactFailure;
            }

            // PartRequestController derives the next status from the current one, and the current
            // user's account becomes the recorded librarian.
            var payload = new ComponentUpdateModel()
            {
                Status = PartRequestController.GetNextCheckInState(state.SchematicStatus),
                Librarian = MainController.UserProfile.AccountName
            };

            var content = PartRequestController.UpdateSchematicComponentState(requestId, payload);
            // Only response text containing "404" is treated as failure; any other returned text
            // counts as success.
            if (content.Contains("404"))
            {
                Log.Warn($"Schematic component checkout failed. The error is: {content}");
                return DesktopErrors.ApiError;
            }

            return DesktopErrors.NoError;
        }

        /// <summary>
        /// Check-out opens the datasheet before posting the status, so the user sees it even if the
        /// update then fails. No designer or admin check is made on this path.
        /// </summary>
        private static DesktopErrors CheckOutSchematicComponent(int requestId)
        {
            Log.Info($"Checking out a schematic component for request '{requestId}'.");
            var state = new LibrarianState(requestId);
            if (state.RequestId == 0)
            {
                return DesktopErrors.ApiError;
            }

            // display the Datasheet in a browser window 
            if (state.Datasheet.Length == 0)
            {
                MessageBox.Show("A datasheet is not available for this symbol.", "Datasheet unavailable",
                    MessageBoxButtons.OK);
            }
            else
            {
                // GetDatasheet acts only on absolute http or https addresses and just logs
                // anything else.
                GetDatasheet(state.Datasheet);
            }

            // The current user is named as librarian, taking the component over from whoever held
            // it.
            var payload = new ComponentUpdateModel()
            {
                Status = PartRequestController.GetNextCheckoutState(state.SchematicStatus),
                Librarian = MainController.UserProfile.AccountName
            };

            var content = PartRequestController.UpdateSchematicComponentState(requestId, payload);
            if (content.Contains("404"))
            {
                Log.Warn($"Schematic component checkout failed. The error is: {content}");
                return DesktopErrors.ApiError;
            }

            return DesktopErrors.NoError;
        }

        private static DesktopErrors ReleaseSymbolComponent(int requestId)
        {
            var state = new LibrarianState(requestId);
            if (state.RequestId == 0)
            {
                return DesktopErrors.ApiError;
            }

            // Release sets the fixed Released status and keeps the schematic's designer as
            // librarian, not the user who pressed the button.
            var payload = new ComponentUpdateModel
            {
                Status = RequestStatusCodes.StatusReleased,
                Librarian = state.SchematicDesigner
            };

            var content = PartRequestController.UpdateSchematicComponentState(requestId, payload);
            if (content.Contains("404"))
            {
                Log.Warn($"Schematic component checkout failed. The error is: {content}");
                return DesktopErrors.ApiError;
            }

            return DesktopErrors.NoError;
        }

        /// <summary>
        /// Uses the same label dispatch as the schematic version. The grid row is passed on only
        /// for check-out, which needs its grid for FPX conversion.
        /// </summary>
        public static DesktopErrors ProcessFootprintLibrarianEvent(int requestId, string label, DataGridViewRow gridRow)
        {
            if (label.ToUpper().Contains("IN"))
            {
                return CheckInFootprintComponent(requestId);
            }

            if (label.ToUpper().Contains("OUT"))
            {
                return CheckOutFootprintComponent(requestId, gridRow);
            }

            if (label.ToUpper().Contains("RELEASE"))
            {
                return ReleaseFootprintComponent(requestId);
            }

            Log.Warn($"Schematic button click received a text label '{label}'.");
            return DesktopErrors.UnknownButtonLabel;
        }

        private static DesktopErrors CheckInFootprintComponent(int requestId)
        {
            Log.Info($"Checking in a schematic component for request '{requestId}'.");
            var state = new LibrarianState(requestId);
            if (state.RequestId == 0)
            {
                return DesktopErrors.ApiError;
            }

            // Check-in is limited to the footprint's assigned designer or an admin.
            if (!MainController.IsCurrentUser(state.FootprintDesigner) && !MainController.UserProfile.IsAdminUser)
            {
                return DesktopErrors.LibrarianMismatch;
            }

            if (!FormRequestViewEditController.AddReleaseItems(requestId.ToString(), state))
            {
                return DesktopErrors.ArtifactFailure;
            }

            // Form1Controller reports success when the endpoint returns an empty string, which
            // maps to NoError; anything else maps to ApiError. Only a status is sent, with no
            // librarian name, unlike the schematic check-in.
            return Form1Controller.RestUpdatePartRequestFootprintStatus(requestId, PartRequestController.GetNextCheckInState(state.FootprintStatus))
                ? DesktopErrors.NoError
                : DesktopErrors.ApiError;
        }

        private static DesktopErrors CheckOutFootprintComponent(int requestId, DataGridViewRow gridRow)
        {
            Log.Info($"Checking out a footprint component for request '{requestId}'.");
            var state = new LibrarianState(requestId);
            if (state.RequestId == 0)
            {
                return DesktopErrors.ApiError;
            }

            // Only a footprint still in Requested status is converted to an FPX file; checkouts
            // from any later status skip conversion. The row's whole grid is passed, not the row
            // itself.
            if (state.FootprintStatus == RequestStatusCodes.StatusRequested)
            {
                if (!FpxController.ConvertPartToFpxFile(gridRow.DataGridView))
                {
                    return DesktopErrors.FpxFileConversion;
                }
            }

            // Unlike the schematic path, this payload names its component and goes through
            // UpdateComponentCheckoutState.
            var payload = new ComponentUpdateModel()
            {
                Component = "Footprint",
                Status = PartRequestController.GetNextCheckoutState(state.FootprintStatus),
                Librarian = MainController.UserProfile.AccountName
            };

            var content = PartRequestController.UpdateComponentCheckoutState(requestId, payload);
            if (content.Contains("404"))
            {
                Log.Warn($"Footprint checkout failed. The error is: {content}");
                return DesktopErrors.ApiError;
            }

            return DesktopErrors.NoError;
        }

        /// <summary>
        /// Posts the Released status directly, with no state lookup or user check.
        /// </summary>
        private static DesktopErrors ReleaseFootprintComponent(int requestId)
        {
            return Form1Controller.RestUpdatePartRequestFootprintStatus(requestId, RequestStatusCodes.StatusReleased)
                ? DesktopErrors.NoError
                : DesktopErrors.ApiError;
        }

        /// <summary>
        /// pdf, zip and jpg addresses are downloaded into Form1Controller.DownloadsDir and opened
        /// with their associated program. Any other http or https address is handed to the default
        /// browser. That folder is the one CheckOrCreateDownloadFolders creates.
        /// </summary>
        public static void GetDatasheet(string uriName)
        {
            Log.Info($"Loading {uriName}.");
            if (Uri.TryCreate(uriName, UriKind.Absolute, out var parsedUri) &&
                (parsedUri.Scheme == Uri.UriSchemeHttp || parsedUri.Scheme == Uri.UriSchemeHttps))
            {
                try
                {
                    var extensions = new[]
                        {"jpg", "zip", "pdf"};
                    // The extension is compared lower-cased and without its dot, so "Sheet.PDF"
                    // counts as pdf. A query string after the extension, as in "sheet.pdf?v=2",
                    // gives the extension ".pdf?v=2", which is not in the list, so that address
                    // goes to the browser.
                    if (Path.HasExtension(uriName) && extensions.Contains(Path.GetExtension(uriName).ToLower().TrimStart('.')))
                    {
                        // The local name is the last segment of the address, so two addresses
                        // ending in the same file name map to the same local path.
                        var localFilename = Path.Combine(Form1Controller.DownloadsDir, Path.GetFileName(uriName));
                        Log.Info($"Downloading file {localFilename}");
                        HttpIo.DownloadFileArtifact(uriName, localFilename);
                        // Starting a file path opens it in whatever program is associated with its
                        // type.
                        Process.Start(localFilename);
                    }
                    else
                    {
                        Log.Debug("Opening web browser to display item");
                        Process.Start(uriName);
                    }
                }
                catch (Win32Exception ex)
                {
                    // No program on this machine opens the file or URL; the work goes on without it.
                    Log.Warn($"Unable to open {uriName}: {ex.Message}");
                }
            }
            else
            {
                Log.Warn($"Unable to process {uriName}");
            }
        }

        /// <summary>
        /// Lets the user pick a new status for exactly one selected request and applies it to its
        /// schematic, its footprint or both, according to the row's required flags.
        /// </summary>
        public static void ProcessStageUpdate(DataGridView view)
        {
            // Make sure one and only one request is selected

            if (view.SelectedRows.Count == 0)
            {
                MessageBox.Show("Please select a single request and try again.","No rows selected",MessageBoxButtons.OK);
                return;
            }
            if (view.SelectedRows.Count > 1)
            {
                MessageBox.Show("Please select a single request and try again.", "Too many rows selected", MessageBoxButtons.OK);
                return;
            }

            // The dialog's inputs and result pass through static members of FormUpdateStatus, so
            // they are set before ShowDialog and read after it.
            var statusForm = new FormUpdateStatus {StartPosition = FormStartPosition.CenterParent};
            FormUpdateStatus.Component = 1; // default to schematic
            // The required flags are the text of the "SYM Required" and "FP Required" cells. Only
            // "yes" in any letter case counts, so text such as "Y" or "true" is taken as not
            // required.
            var symbolRequired = view.SelectedRows[0].Cells["SYM Required"].Value.ToString().ToUpper();
            var footprintRequired = view.SelectedRows[0].Cells["FP Required"].Value.ToString().ToUpper();
            FormUpdateStatus.IsLogic = symbolRequired == "YES";
            FormUpdateStatus.IsFootprint = footprintRequired == "YES";
            FormUpdateStatus.IsCompanyUser = MainController.UserProfile.IsCysavexUser;

            // Cleared before the dialog opens, so a status chosen in an earlier dialog is not
            // carried over.
            FormUpdateStatus.NewStatus = "";
            if (statusForm.ShowDialog() != DialogResult.OK) return;

            // The chosen status text is turned into its numeric code before anything is sent.
            int status = RequestStatusCodes.GetKeyFromValue(FormUpdateStatus.NewStatus);
            var gridRow = view.SelectedRows[0];
            if (gridRow == null) return;
            int requestId = int.Parse(gridRow.Cells["id"].Value.ToString());

            // Choosing one of the release statuses (compared ignoring case) first requires the
            // release files to be added. If the state cannot be loaded or the files are not added,
            // neither component is updated.
            if (FormRequestViewEditController.ReleaseStatuses.Contains(FormUpdateStatus.NewStatus, StringComparer.OrdinalIgnoreCase))
            {
                var state = new LibrarianState(requestId);
                if (state.RequestId == 0)
                {
                    Log.Warn($"Unable to acquire library state for request {requestId}");
                    return;
                }
                if (!FormRequestViewEditController.AddReleaseItems(requestId.ToString(), state))
                {
                    MessageBox.Show("Cannot save release files.","Unable to complete the operation.", MessageBoxButtons.OK);
                    return;
                }
            }
            // The same status code is sent to each required component. A message appears only for
            // an update that succeeded, and a failed update ends without one.
            if (FormUpdateStatus.IsLogic)
            {
                if (Form1Controller.RestUpdatePartRequestStatus(requestId, status))
                {
                    MessageBox.Show("The parts request schematic status has been updated to " + FormUpdateStatus.NewStatus + ".");
                }
            }
            if (FormUpdateStatus.IsFootprint)
            {
                if (Form1Controller.RestUpdatePartRequestFootprintStatus(requestId, status))
                {
                    MessageBox.Show("The parts request footprint status has been updated to " + FormUpdateStatus.NewStatus + ".");
                }
            }
        }
    }
}
