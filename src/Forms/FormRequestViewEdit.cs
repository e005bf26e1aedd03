/*
 * Builds a scrollable dialog that shows one part request as a column of RequestItemUC controls and
 * lets the user edit it and save it back. On load, a read-only Request ID and Contact Name come
 * first, then one control per remaining RequestItem; its kind, editability and colour come from
 * the column-name arrays below. Every item control raises OnChangedEvent, which turns on Update.
 * ButtonUpdate_Click gathers the changed values into a JSON dictionary keyed by column name. It
 * swaps status text for its numeric code and, for release statuses, first calls AddReleaseItems
 * before sending the update. Callers read DidUpdate after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TELRERIX.Controllers;
using TELRERIX.Data.Api;
using TELRERIX.Data.Request;
using log4net;
using Newtonsoft.Json;


namespace TELRERIX.Forms
{
    public partial class FormRequestViewEdit : Form
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(FormRequestViewEdit));
        /// <summary>
        /// Kept only for the release step in ButtonUpdate_Click; ButtonUploadClick builds its own
        /// state instead.
        /// </summary>
        private readonly LibrarianState _librarianState;

        private List<RequestItem> Items { get; set; }
        /// <summary>
        /// Holds the item controls only; the Request ID and Contact Name labels are never added, so
        /// change detection, update and initial focus ignore them.
        /// </summary>
        private List<RequestItemUC> UserControls { get; set; } = new List<RequestItemUC>();

        private bool CanEdit { get; set; }
        private string TelrerixId { get; set; }
        public bool DidUpdate { get; private set; }

        /// <summary>
        /// Status codes offered in the status dropdowns when MainController.IsCustomerUser() is
        /// true; order in the dropdown follows RequestStatusCodeList, not this list.
        /// </summary>
        private readonly List<int> _customerStatusCodes = new List<int>
        {
            RequestStatusCodes.StatusHoldForInfo,
            RequestStatusCodes.StatusReuse, 
            RequestStatusCodes.StatusPtEntry, 
            RequestStatusCodes.StatusQcChangesRequired,
            RequestStatusCodes.StatusQcOk,
        };

        /// <summary>
        /// Columns left out of the generic loop; ContactName is still shown, but as a separate
        /// label added before the loop.
        /// </summary>
        private readonly string[] _skipColumns =
        { "Id", "Company", "ContactName", "ContactEmail" };

        private string[] AlwaysReadOnlyColumns { get; set; } =
        {
            "ReqDate", "fpDelDate", "schDelDate", "FootprintStatusDate", "SubDate", "DateDelivered"
        };

        private string[] StatusColumns { get; set; } = { "Status", "FootprintStatus" };

        private string[] DownloadableStatuses { get; set; } = { "Released", "Approved", "INT_RELEASE" };

        private string[] YesNoColumns { get; set; } = { "LogicRequired", "FootprintRequired" };

        /// <summary>
        /// Checked with a case-sensitive Contains, unlike AlwaysReadOnlyColumns, so the dbName
        /// casing must match exactly for a non-editor to edit the column.
        /// </summary>
        private string[] AnyoneCanEdit { get; set; } =
        {
            "Priority", "ptM", "ptPN", "ptD", "Comment", "Comments", "LogicRequired", "FootprintRequired", "ptLD",
            "ptFN", "LogicName", "InternalPN"
        };

        private string[] WordWrapColumns { get; set; } =
        { "Comment", "Comments", "Datasheet", "ptD" };

        /// <summary>
        /// Both colour lists have no names in common, so the order of the two BackColor checks in
        /// the load handler never decides a colour.
        /// </summary>
        private List<string> PartFootprintColumns { get; set; } = new List<string>
        {
            "FootprintRequired", "FootprintStatus", "ptFN", "FootprintLibrarian", "fpDelDate"
        };

        private List<string> PartSchematicColumns { get; set; } = new List<string>
        { "LogicRequired", "Status", "LogicName", "Librarian", "schDelDate" };

        public FormRequestViewEdit(List<RequestItem> items, bool canEdit, LibrarianState state)
        {
            InitializeComponent();

            StartPosition = FormStartPosition.CenterParent;

            // TelrerixId is taken from the state's RequestId, not from the items, so state is
            // dereferenced here.
            TelrerixId = state.RequestId.ToString();

            CanEdit = canEdit;
            DidUpdate = false;
            Items = items;

            _librarianState = state;

            buttonUpload.Visible = false;

            if (TelrerixId == "")
            {
                Log.Warn("Request ID is not set!");
            }
        }

        private void FormRequestViewEdit_Load(object sender, EventArgs e)
        {
            Log.Info($"Building a view/edit form for part request: '{TelrerixId}'");

            // A null item list closes the dialog with Cancel before any controls are built; an
            // empty list still shows the Request ID label.
            if (Items == null)
            {
                Log.Info("No form elements are available. Cancel operation.");
                DialogResult = DialogResult.Cancel;
                Close();
                return;
            }

            if (Owner != null)
            {
                // Centres horizontally on the owner and clamps the top at 0; e.g. owner X=100,
                // width 800, form width 790 gives X = 100 + 400 - 395 = 105.
                Location = new Point((Owner.Location.X + (Owner.Width / 2)) - (Width / 2),
                    Math.Max(Owner.Location.Y + (Owner.Height / 2) - (Height / 2), 0));
            }

            if (MainController.UserProfile.IsAdminUser
                || MainController.UserProfile.IsCadpartsUser)
            {
                this.buttonUpload.Visible = true;
            }
            //Make a request ID item that is displayed just like an RequestItemUC control.
            var uc = new RequestItemUC(RequestItemUC.RequestItemUCType.Label, false, false) { Title = "Request ID", Value = TelrerixId, };

            if (Log.IsDebugEnabled)
            {
                Log.Debug($"In FormRequestViewEdit:Load - Request Id is: " + TelrerixId);
            }

            flowLayoutPanel1.Controls.Add(uc);

            // Both file checks run once per load and decide which status fields get download
            // buttons and which of the two buttons is enabled.
            var zipExists = FormRequestViewEditController.Part_GetReleasedFileStatus(TelrerixId);
            var fpxExists = FormRequestViewEditController.Part_GetReleasedFileFpxStatus(TelrerixId);

            uc = new RequestItemUC(RequestItemUC.RequestItemUCType.Label, false, false) { Title = "Contact Name" };
            var item = Items.FirstOrDefault(x => x.dbName == "ContactName");
            if (item != null)
            {
                uc.Value = item.Value;
                flowLayoutPanel1.Controls.Add(uc);
            }
            else
            {
                Log.Error("ContactName field element was not found");
            }

            // Using the other Items, create the editable items
            foreach (var partItem in Items.Where(x => !_skipColumns.Contains(x.dbName)))
            {
                // Each item starts as a textbox; the name checks below only turn some columns into
                // comboboxes.
                var isPriority = false;
                var uctype = RequestItemUC.RequestItemUCType.Textbox;
                List<string> valueItems = null;

                if (partItem.dbName.ToLower() == "priority")
                {
                    uctype = RequestItemUC.RequestItemUCType.Combobox;
                    valueItems = new List<string> { "Showstopper", "High", "Normal", "Low" };
                    isPriority = true;
                }

                else if (YesNoColumns.Contains(partItem.dbName, StringComparer.OrdinalIgnoreCase))
                {
                    uctype = RequestItemUC.RequestItemUCType.Combobox;
                    valueItems = new List<string> { "YES", "NO" };
                }

                else if (StatusColumns.Contains(partItem.dbName, StringComparer.OrdinalIgnoreCase))
                {
                    uctype = RequestItemUC.RequestItemUCType.Combobox;

                    // Download buttons appear when the current status text is downloadable, or the
                    // user is a CAD-parts or admin user. Either way, at least one released file
                    // must exist.
                    if (DownloadableStatuses.Contains(partItem.Value, StringComparer.OrdinalIgnoreCase) ||
                        MainController.UserProfile.IsCadpartsUser || MainController.UserProfile.IsAdminUser)
                    {
                        if (zipExists | fpxExists) uctype = RequestItemUC.RequestItemUCType.ComboboxWithDualButtons;
                        else uctype = RequestItemUC.RequestItemUCType.Combobox;
                    }

                    valueItems = new List<string>();
                    // Create the list of status values that the customer user can see.
                    if (MainController.IsCustomerUser())
                    {
                        // Add all of the status values valid for customer users
                        RequestStatusCodes.RequestStatusCodeList.Where(x => _customerStatusCodes.Contains(x.Code))
                                .ToList()
                                .ForEach(x =>
                                {
                                    valueItems.Add(x.CodeText);
                                });
                    }
                    else
                    {
                        //Add all of the status values except for Checked Out
                        foreach (var statusCode in RequestStatusCodes.RequestStatusCodeList)
                        {
                            // Checked Out is never offered to non-customer users.
                            if (statusCode.Code == RequestStatusCodes.StatusCheckedOut) continue;
                            valueItems.Add(statusCode.CodeText);
                        }
                    }
                }

                // A column is editable only if it is not always read-only and the user either has
                // edit rights or the column is in AnyoneCanEdit; e.g. with canEdit false,
                // "Priority" is editable but "ReqDate" never is.
                var enabled = !AlwaysReadOnlyColumns.Contains(partItem.dbName, StringComparer.OrdinalIgnoreCase) &&
                              (CanEdit || AnyoneCanEdit.Contains(partItem.dbName));

                var requestItemUserControl = new RequestItemUC(enabled ? uctype : RequestItemUC.RequestItemUCType.Label, enabled, isPriority);

                // Handlers are wired from uctype, not from the displayed kind, so a read-only
                // Label built from a dual-button status still gets the download subscriptions.
                switch (uctype)
                {
                    case RequestItemUC.RequestItemUCType.ComboboxWithButton:
                        requestItemUserControl.OnComboBoxDownloadZipButtonClicked +=
                            Uc_OnComboBoxDownloadZipButtonClicked;
                        break;

                    case RequestItemUC.RequestItemUCType.ComboboxWithDualButtons:
                        requestItemUserControl.ZipEnabled = zipExists;
                        requestItemUserControl.FpxEnabled = fpxExists;
                        requestItemUserControl.OnComboBoxDownloadZipButtonClicked +=
                            Uc_OnComboBoxDownloadZipButtonClicked;
                        requestItemUserControl.OnComboBoxDownloadFpxButtonClicked +=
                            Uc_OnComboBoxDownloadFpxButtonClicked;
                        break;
                }

                requestItemUserControl.WordWrap = WordWrapColumns.Contains(partItem.dbName);
                requestItemUserControl.Title = partItem.friendlyName;
                requestItemUserControl.Value = partItem.Value;
                requestItemUserControl.ValueItems = valueItems;
                requestItemUserControl.RequestItem = partItem;

                if (PartFootprintColumns.Contains(partItem.dbName))
                {
                    requestItemUserControl.BackColor = System.Drawing.Color.BlanchedAlmond;
                }
                if (PartSchematicColumns.Contains(partItem.dbName))
                {
                    requestItemUserControl.BackColor = System.Drawing.Color.Beige;
                }
                
                UserControls.Add(requestItemUserControl);
                // The change handler is attached after Value is set, so filling in the initial
                // values does not go through Uc_OnChangedEvent.
                requestItemUserControl.OnChangedEvent += Uc_OnChangedEvent;
            }

            // Add the request items
            if (UserControls != null) flowLayoutPanel1.Controls.AddRange(UserControls.ToArray());

            SetInitialFocus();
        }

        private void Uc_OnComboBoxDownloadFpxButtonClicked(object sender, EventArgs e)
        {
            Log.Info("User clicked on ComboBox FPX download button.");
            // An empty file name covers both a cancelled save dialog and a failed download, and
            // both show the same failure message.
            var fileName = DownloadFpxFile(TelrerixId);
            string message = fileName.Length > 0
                ? $"The file was stored to:{Environment.NewLine} '{fileName}'"
                : "Unable to save the FPX file.";
            var iconType = fileName.Length > 0 ? MessageBoxIcon.None : MessageBoxIcon.Stop;

            MessageBox.Show(this.Parent, message, "FPX Download", MessageBoxButtons.OK, iconType);
        }

        private static string DownloadFpxFile(string requestId)
        {
            var dlg = new SaveFileDialog
            {
                Filter = "FPX|*.fpx|All Files|*.*",
                Title = "Download an FPX File",
                FileName = $"Release_{requestId}.fpx",
            }; 

            // Returning an empty string is the signal for cancel or failure; the caller tests only
            // its length.
            if (dlg.ShowDialog() != DialogResult.OK) return string.Empty;

            return !FormRequestViewEditController.GetReleasedFpxFile(requestId, dlg.FileName) 
                ? string.Empty 
                : dlg.FileName;
        }

        private void Uc_OnComboBoxDownloadZipButtonClicked(object sender, EventArgs e)
        {
            Log.Info("User clicked on ComboBox ZIP download button.");
            var fileName = DownloadZipFile(TelrerixId);
            string message = fileName.Length > 0
                ? $"The file was stored to:{Environment.NewLine} '{fileName}'"
                : "Unable to save the ZIP file.";
            var iconType = fileName.Length > 0 ? MessageBoxIcon.None : MessageBoxIcon.Stop;

            MessageBox.Show(this.Parent, message, "ZIP Download", MessageBoxButtons.OK, iconType);
        }

        private static string DownloadZipFile(string requestId)
        {
            var dlg = new SaveFileDialog
            {
                Filter = "Zip|*.zip|All Files|*.*",
                Title = "Download a Zip File",
                FileName = $"Release_{requestId}.zip"
            };
            if (dlg.ShowDialog() != DialogResult.OK) return string.Empty;
            return !FormRequestViewEditController.GetReleasedZipFile(requestId, dlg.FileName)? string.Empty
                : dlg.FileName;
        }

        /// <summary>
        /// Sets Update to enabled on the first changed control and never disables it, so once a
        /// change has been seen the button stays on even if the edit is undone.
        /// </summary>
        private void Uc_OnChangedEvent(object sender, EventArgs eventArgs)
        {
            // check to see if anything has changed
            foreach (var ui in UserControls)
            {
                Log.Debug($"Item: {ui.Name}, {ui.Title}");
               
                if (ui.IsChanged)
                {
                    buttonUpdate.Enabled = true;
                    return;
                }
            }
        }

        private void ButtonUpdate_Click(object sender, EventArgs e)
        {

            #region -- Create the dictionary for the updated values. --
            if (string.IsNullOrEmpty(TelrerixId))
            {
                MessageBox.Show(this, @"The request id is missing. Cannot update.");
                return;
            }

            // Only changed controls are sent; unchanged values are omitted from the payload
            // entirely.
            var partItemsChanged = UserControls.Where(x => x.IsChanged).ToList();
            if (partItemsChanged.Count <= 0)
            {
                MessageBox.Show(this, @"Nothing to update.");
                return;
            }
            // The request Id is always the first key; Dictionary.Add throws if two changed
            // controls share a dbName.
            var values = new Dictionary<string, string> {{"Id", TelrerixId}};
            partItemsChanged.ForEach(x =>
            {
                values.Add(x.RequestItem.dbName, x.Value);
            });

            // The StatusColumns, "Status" and "FootprintStatus", need to be handle special
            var uploadFiles = false;
            // The release check below uses the status text, while the payload gets the numeric
            // code. The text must be read before it is overwritten.
            foreach (var statusColumn in StatusColumns)
            {
                //find the matching status column that is updated
                if (partItemsChanged.Count(x => x.RequestItem.dbName == statusColumn) > 0)
                {
                    // replace the status text with the StatusCode.
                    var statusText = values[statusColumn];
                    var statusCode = RequestStatusCodes.GetKeyFromValue(statusText);
                    values[statusColumn] = statusCode.ToString();

                    // check if the request is 'released' to the part database
                    if (FormRequestViewEditController.ReleaseStatuses.Contains(statusText, StringComparer.OrdinalIgnoreCase))
                    {
                        uploadFiles = true;
                    }
                }
            }
            #endregion

            if (uploadFiles)
            {
                if (_librarianState == null)
                {
                    Log.Error("Processing a part request with a null librarian state. This is probably an error.");
                }

                // A failed release step stops the update, and the form stays open with its edits
                // intact.
                if (!FormRequestViewEditController.AddReleaseItems(TelrerixId, _librarianState)) return;
            }

            var error = UpdateDatabaseRequest(values);
            if (string.IsNullOrEmpty(error))
            {
                // DidUpdate is set only on success, before closing, so the caller sees it after
                // ShowDialog returns.
                DidUpdate = true;
                Close();
            }
            else
            {
                Log.ErrorFormat($"Could not update request #{TelrerixId}");
                MessageBox.Show(this, @"An error has occurred. Could not update the Request.");
            }
        }

        private void ButtonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ButtonUploadClick(object sender, EventArgs e)
        {
            // TelrerixId must parse as an int here. This path builds a fresh LibrarianState instead of
            // using the one passed in.
            FormRequestViewEditController.AddReleaseItems(TelrerixId,
            new LibrarianState(int.Parse(TelrerixId)));
        }

        /// <summary>
        /// Serializes the column-to-value map to JSON; an empty or null return string means
        /// success.
        /// </summary>
        private static string UpdateDatabaseRequest(Dictionary<string, string> values)
        {
            var data = JsonConvert.SerializeObject(values);

            return FormRequestViewEditController.RestUpdateRequest(data);
        }

        private void SetInitialFocus()
        {
            foreach (var c in UserControls)
            {
                if (Log.IsDebugEnabled)
                {
                    Log.Debug($"Item: {c.Name}, Name: {c.Title}");
                }

                // Makes the "Customer Request No." control active by matching its friendly title.
                // The loop keeps going, so if several match, the last one wins; with no match, the
                // default focus stays.
                if (c.Title != "Customer Request No.") continue;
                // ActiveControl takes effect even before the form is shown, unlike Focus().
                ActiveControl = c;
            }
        }
    }
}
