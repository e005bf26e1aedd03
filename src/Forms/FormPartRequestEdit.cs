/*
 * Edits one part request in a dialog: Load fetches the release and FPX file details, reads the
 * request record into _order, fills the controls from it with _isLoading set so some change
 * handlers stay quiet, and then enables or disables controls by the user's role. Field handlers
 * compare each control with its value in _order and, when they differ, call EnableUpdate, which
 * sets _dataChanged and enables the Update button. Update sends every field to
 * PartRequestController.Update, reloads _order on success and clears the changed flag. A status
 * label shows a short message that a one-shot timer clears.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using log4net;

using TELRERIX.Controllers;
using TELRERIX.Data;
using Request = TELRERIX.Data.Request;

namespace TELRERIX.Forms
{
    public partial class FormPartRequestEdit : Form
    {
        #region Private Members

        private static readonly ILog Log = LogManager.GetLogger(typeof(FormPartRequestEdit));

        /// <summary>
        /// The request record as last loaded, keyed by field name; every change handler compares
        /// against it, and UpdateDataRecord copies its session fields from it. It is replaced only
        /// when LoadFieldData gets a non-null record.
        /// </summary>
        private Dictionary<string, string> _order;
        /// <summary>
        /// Release file details for the request, read through the "status" and "url" keys; a status
        /// of "200" counts as available.
        /// </summary>
        private Dictionary<string, string> _zipFile;
        /// <summary>
        /// FPX file details, read the same way as _zipFile through "status" and "url".
        /// </summary>
        private Dictionary<string, string> _fpxFile;
        /// <summary>
        /// Set only by EnableUpdate and cleared only by DisableUpdate, so editing a field back to
        /// its saved value leaves it set; FormClosing asks before discarding while it is true.
        /// </summary>
        private bool _dataChanged;
        /// <summary>
        /// True only while PopulateFormFields fills the controls; the priority, standard and both
        /// delivery date handlers return early while it is set.
        /// </summary>
        private bool _isLoading;

        /// <summary>
        /// The request being edited; Load treats 0 as nothing to show.
        /// </summary>
        private int RequestId
        {
            get;
            set;
        }

        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread and may touch lblMessage directly;
        /// it is used one-shot to clear the message.
        /// </summary>
        private Timer _timer;

        #endregion Private Members

        #region Initialization
        public FormPartRequestEdit(int requestId)
        {
            InitializeComponent();

            RequestId = requestId;

            // Created stopped; ShowMessage starts it and Timer_Tick stops it again.
            _timer = new Timer();
            _timer.Interval = 2000;
            _timer.Tick += Timer_Tick;
        }

        #endregion Initialization

        #region Form Events

        private void FormPartRequestEdit_Load(object sender, EventArgs e)
        {
            // With 0 the form stays on its designer state and _order is never loaded.
            if (RequestId == 0)
            {
                // Something went wrong. Making debugging a little simpler.
                return;
            }

            Text = $"Part Request {RequestId}";

            // File details must be fetched before PopulateFormFields, because
            // PopulateFootprintPanel and SetZipFileLinkState index _fpxFile and _zipFile.
            GetFileStatus();

            LoadFieldData(RequestId);
            // Must run after LoadFieldData, since every populate step reads _order.
            PopulateFormFields();
            // Runs last so the role-based Enabled and Visible settings override what the populate
            // steps and their CheckedChanged handlers set.
            SetFieldAccess();
        }

        /// <summary>
        /// Raised for the Close button and the window close box alike, since ButtonClose_Click only
        /// calls Close.
        /// </summary>
        private void FormPartRequestEdit_FormClosing(object sender, FormClosingEventArgs e)
        {
            // After a successful update DisableUpdate has cleared this flag, so closing then asks
            // nothing.
            if (_dataChanged)
            {
                // Confirm before closing.

                if (MessageBox.Show("Form details have changed. Discard the changes?",
                                     "Abandon Changes",
                                     MessageBoxButtons.YesNo,
                                     MessageBoxIcon.Question,
                                     MessageBoxDefaultButton.Button2,
                                     MessageBoxOptions.DefaultDesktopOnly) == DialogResult.No)
                {
                    // The default button is No, so pressing Enter keeps the form open with its
                    // edits.
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void ButtonUpload_Click(object sender, EventArgs e)
        {
            // The button is only shown for these roles by EnableBottomControls, and this check
            // repeats the same role test before doing anything.
            if (!MainController.UserProfile.IsAdminUser && !MainController.UserProfile.IsCysavexUser && !MainController.UserProfile.IsLibrarian)
            {
                return;
            }

            // Refreshes the file details before the upload call and again after it, so the links
            // reflect the state the server reports once the upload succeeds.
            GetFileStatus();

            // AddReleaseItems returns false on failure, in which case the links are left as they
            // were.
            if (FormRequestViewEditController.AddReleaseItems(RequestId.ToString(), new Request.LibrarianState(RequestId)))
            {
                GetFileStatus();

                SetZipFileLinkState();
                SetFpxFileLinkState();
            }
        }

        private void ButtonUpdate_Click(object sender, EventArgs e)
        {
            // At least one of symbol or footprint must be required; the record is not sent
            // otherwise.
            if (!cbSchematicRequired.Checked && !cbFootprintRequired.Checked)
            {
                MessageBox.Show("The request must include a symbol or a footprint component.");
                return;
            }

            (bool success, List<string> errors) = UpdateDataRecord();

            // On success _order is reloaded first, so later handler comparisons run against the
            // values just saved, then the changed flag and Update button are reset.
            if (success)
            {
                LoadFieldData(RequestId);
                DisableUpdate();

                ShowMessage("The request has been updated.");
            }
            else
            {
                // On an exception UpdateDataRecord returns an empty list, so FirstOrDefault gives
                // null and the fixed text is shown; with server errors only the first one is
                // displayed.
                ShowMessage(errors?.FirstOrDefault() ?? "The request could not be updated.", true);
            }
        }

        /// <summary>
        /// Clears the message and stops the timer, so each ShowMessage shows its text for one
        /// interval only.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            lblMessage.Text = "";
            _timer.Stop();
        }

        /// <summary>
        /// Errors show white bold text on crimson for 5000 ms; other messages use the normal
        /// colours for 2000 ms.
        /// </summary>
        private void ShowMessage(string message, bool error = false)
        {
            lblMessage.Text = message;

            if (error)
            {
                lblMessage.BackColor = Color.Crimson;
                lblMessage.ForeColor = Color.White;
                lblMessage.Font = new Font(DefaultFont, FontStyle.Bold);
                _timer.Interval = 5000;
            }
            else
            {
                lblMessage.BackColor = SystemColors.Control;
                lblMessage.ForeColor = Color.Black;
                lblMessage.Font = new Font(DefaultFont, FontStyle.Regular);
                _timer.Interval = 2000;
            }

            _timer.Start();
        }

        private void ButtonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Top Panel Events

        /// <summary>
        /// Validating runs when focus leaves the box; this handler only marks the form changed when
        /// the text differs from the loaded internalPartNumber.
        /// </summary>
        private void TxtCustomerRequestId_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (TxtCustomerRequestId.Text == _order["internalPartNumber"])
            {
                return;
            }

            // The customer request ID has been changed.
            EnableUpdate();

            Log.Info($"Customer request id has changed from '{_order["internalPartNumber"]}' to '{TxtCustomerRequestId.Text}'.");
        }

        private void TxtProgramName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (TxtProgramName.Text == _order["projectName"])
            {
                return;
            }

            // The project name has been changed.
            EnableUpdate();

            Log.Info($"Project name has changed from '{_order["projectName"]}' to '{TxtProgramName.Text}'.");
        }
        /// <summary>
        /// One of four required fields, with company, contact email and manufacturer following the
        /// same pattern.
        /// </summary>
        private void TxtContactName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Log.Info("Validating contact name.");

            // Cancelling keeps focus in the box until a value is entered, and the error icon stays
            // until Validated clears it.
            if (TxtContactName.Text == string.Empty)
            {
                // The contact name is required.
                e.Cancel = true;
                TxtContactName.Select();

                errProvider.SetError(TxtContactName, "The contact name is required.");
                return;
            }

            // A non-empty value equal to the loaded one needs no update.
            if (TxtContactName.Text == _order["contactName"])
            {
                // The contact name is where we want it.
                return;
            }

            // The contact name has been changed.
            EnableUpdate();

            Log.Info($"Contact name has changed from '{_order["contactName"]}' to '{TxtContactName.Text}'.");
        }

        /// <summary>
        /// Validated only fires when Validating was not cancelled, so the error icon is cleared
        /// once the field holds a value.
        /// </summary>
        private void TxtContactName_Validated(object sender, EventArgs e)
        {
            errProvider.SetError(TxtContactName, "");
        }

        /// <summary>
        /// Same rule as contact name: empty is rejected and focus is held, a differing value
        /// enables Update.
        /// </summary>
        private void TxtCompany_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Log.Info("Validating company name");

            if (TxtCompany.Text == string.Empty)
            {
                // The company is required.
                e.Cancel = true;
                TxtCompany.Select();

                errProvider.SetError(TxtCompany, "The company name is required.");
                return;
            }

            if (TxtCompany.Text == _order["company"])
            {
                // The company name is where we want it.
                return;
            }

            // The company name has been changed.
            EnableUpdate();

            Log.Info($"Company name has changed from '{_order["company"]}' to '{TxtCompany.Text}'.");
        }

        private void TxtCompany_Validated(object sender, EventArgs e)
        {
            errProvider.SetError(TxtCompany, "");
        }

        /// <summary>
        /// Only checks for an empty value; the text is not checked for being an email address.
        /// </summary>
        private void TxtContactEmail_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Log.Info("Validating contact email address.");

            if (TxtContactEmail.Text == string.Empty)
            {
                // The contact email address is required.
                e.Cancel = true;
                TxtContactEmail.Select();

                errProvider.SetError(TxtContactEmail, "The contact email address is required.");
                return;
            }

            if (TxtContactEmail.Text == _order["contactEmail"])
            {
                // The contact email address is where we want it.
                return;
            }

            // The contact email address has been changed.
            EnableUpdate();

            Log.Info($"Contact email address has changed from '{_order["contactEmail"]}' to '{TxtContactEmail.Text}'.");
        }

        private void TxtContactEmail_Validated(object sender, EventArgs e)
        {
            errProvider.SetError(TxtContactEmail, "");
        }

        /// <summary>
        /// Same required-field pattern as the other validating handlers above.
        /// </summary>
        private void TxtManufacturer_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Log.Info("Validating manufacturer name.");

            if (TxtManufacturer.Text == string.Empty)
            {
                // The manufacturer name is required.
                e.Cancel = true;
                TxtManufacturer.Select();

                errProvider.SetError(TxtManufacturer, "The manufacturer name is required.");
                return;
            }

            if (TxtManufacturer.Text == _order["manufacturer"])
            {
                // The manufacturer's name is where we want it.
                return;
            }

            // The manufacturer name has been changed.
            EnableUpdate();

            Log.Info($"The manufacturer name has changed from '{_order["manufacturer"]}' to '{TxtManufacturer.Text}'.");
        }

        private void TxtManufacturer_Validated(object sender, EventArgs e)
        {
            errProvider.SetError(TxtManufacturer, "");
        }

        /// <summary>
        /// Case code may be empty; only a difference from the loaded value counts.
        /// </summary>
        private void TxtCaseCode_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (TxtCaseCode.Text == _order["caseCode"])
            {
                return;
            }

            // The case code value has been changed.
            EnableUpdate();

            Log.Info($"The case code has changed from '{_order["caseCode"]}' to '{TxtCaseCode.Text}'.");
        }

        private void TxtLogicalDescription_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (TxtLogicalDescription.Text == _order["logicalDescription"])
            {
                return;
            }

            // The logical description has been changed.
            EnableUpdate();

            Log.Info($"Logical description has changed from '{_order["logicalDescription"]}' to '{TxtLogicalDescription.Text}'.");
        }

        private void TxtDatasheet_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (TxtDatasheet.Text == _order["datasheet"])
            {
                return;
            }

            // The datasheet link has been changed.
            EnableUpdate();

            Log.Info($"The datasheet URL has changed from '{_order["datasheet"]}' to '{TxtDatasheet.Text}'.");
        }

        #endregion Top Panel Events

        #region Symbol Panel Events

        /// <summary>
        /// Compares against the "schematicName" key, the field that UpdateDataRecord writes this
        /// box back to.
        /// </summary>
        private void TxtSchName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (TxtSchName.Text == _order["schematicName"])
            {
                return;
            }

            // The symbol name has been changed.
            EnableUpdate();

            Log.Info($"Symbol name has changed from '{_order["schematicName"]}' to '{TxtSchName.Text}'.");
        }

        private void TxtSchLibrarian_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (TxtSchLibrarian.Text == _order["librarian"])
            {
                return;
            }

            // The symbol librarian has been changed.
            EnableUpdate();

            Log.Info($"The symbol librarian name has changed from '{_order["librarian"]}' to '{TxtSchLibrarian.Text}'.");
        }

        #endregion Symbol Panel Events

        #region Footprint Panel Events

        private void TxtFootprintName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (TxtFootprintName.Text == _order["footprintName"])
            {
                return;
            }

            // The footprint name has been changed.
            EnableUpdate();

            Log.Info($"The footprint name has changed from '{_order["footprintName"]}' to '{TxtFootprintName.Text}'.");
        }

        private void TxtFootprintLibrarian_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (TxtFootprintLibrarian.Text == _order["footprintLibrarian"])
            {
                return;
            }

            // The footprint librarian has been changed.
            EnableUpdate();

            Log.Info($"The footprint librarian name has changed from '{_order["footprintLibrarian"]}' to '{TxtFootprintLibrarian.Text}'.");
        }

        #endregion Footprint Panel Events

        #region Bottom Panel Events

        /// <summary>
        /// A comments change is detected only when the rich text box loses focus.
        /// </summary>
        private void RichTbComments_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (RichTbComments.Text == _order["comments"])
            {
                return;
            }

            // The comment block has been changed.
            EnableUpdate();

            Log.Info($"The comments have changed from '{_order["comments"]}' to '{RichTbComments.Text}'.");
        }

        #endregion Bottom Panel Event

        #region Fpx Link Events

        /// <summary>
        /// Any failure opening the link, including a missing "url" key, is logged and reported in a
        /// message box.
        /// </summary>
        private void LinkFpxFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                VisitLink(_fpxFile["url"]);
            }
            catch (Exception ex)
            {
                Log.Error($"linkFpxFile exception: {ex.Message}");
                MessageBox.Show("Unable to open the FPX file.");
            }
        }

        #endregion Fpx Link Events

        #region Zip Link Events

        // Visit the resource from a link label on the data entry form.
        private void LinkZipFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                VisitLink(_zipFile["url"]);
            }
            catch (Exception ex)
            {
                Log.Error($"LinkZipFile exception: {ex.Message}");
                MessageBox.Show("Unable to open the ZIP file.");
            }
        }
        #endregion Zip Link Events

        #region Other Control Events

        /// <summary>
        /// Also fires when PopulateTopPanel sets the value; that value equals the parsed stored
        /// date, so no change is flagged.
        /// </summary>
        private void DtRequestDate_ValueChanged(object sender, EventArgs e)
        {
            // Parsed again on each change; a stored date that cannot be parsed makes
            // DateTime.Parse throw here.
            var requestDate = DateTime.Parse(_order["requestDate"]);

            if (dtRequestDate.Value == requestDate)
            {
                return;
            }

            // The request date has been changed.
            EnableUpdate();

            Log.Info($"Request date has changed from '{requestDate}' to '{dtRequestDate.Text}'.");
        }

        /// <summary>
        /// The loading guard matters here because setting SelectedIndex during population raises
        /// this event before _order comparisons are meaningful.
        /// </summary>
        private void CmbPriority_SelectedValueChanged(object sender, EventArgs e)
        {
            if (_isLoading)
            {
                return;
            }

            var cmb = (ComboBox)sender;

            var savedValue = _order["priority"];

            // The stored priority is compared as text with the item text, for example "High"
            // against "High"; any other spelling counts as a change.
            var currentText = cmb.SelectedItem.ToString();

            if (currentText == savedValue)
            {
                return;
            }

            // The priority selection has been changed.
            EnableUpdate();

            Log.Info($"Request priority has changed from '{savedValue}' to '{cmb.SelectedItem}'.");
        }

        /// <summary>
        /// Fires during PopulateSymbolPanel too; there the check box matches the saved value, so
        /// only the panel toggling below happens.
        /// </summary>
        private void CbSchematicRequired_CheckedChanged(object sender, EventArgs e)
        {
            var theCheckBox = (CheckBox)sender;

            // Any value other than "yes" in any letter case counts as not required.
            var savedValue = _order["logicRequired"].ToUpper() == "YES";

            // The symbol panel controls follow the check box immediately, before deciding whether
            // this is a change.
            if (theCheckBox.Checked)
            {
                EnableSymbolControls();
            }
            else
            {
                DisableSymbolControls();
            }

            // Compares with the loaded value, so toggling twice returns to no difference but
            // leaves _dataChanged set.
            if (theCheckBox.Checked == savedValue)
            {
                return;
            }

            // The logic required field has been changed.
            EnableUpdate();

            Log.Info($"Symbol Required checked state changed from '{savedValue}' to '{theCheckBox.Checked}'.");
        }

        /// <summary>
        /// No loading guard; when populated the selected index equals the stored status, so this
        /// returns early.
        /// </summary>
        private void CmbSchStatus_SelectedValueChanged(object sender, EventArgs e)
        {
            var theCombo = (ComboBox)sender;

            // The stored status is the position in the status list, so a stored "2" matches the
            // third item added by LoadComponentStatusComboBoxes.
            var savedValue = int.Parse(_order["status"]);

            if (theCombo.SelectedIndex == savedValue)
            {
                return;
            }

            // The symbol component stage has been changed.
            EnableUpdate();

            Log.Info($"Symbol component stage has changed from '{savedValue}' to '{theCombo.SelectedIndex}'.");
        }

        private void DtSchDeliveryDate_ValueChanged(object sender, EventArgs e)
        {
            if (_isLoading)
            {
                return;
            }

            // An empty stored symbol date falls back to the request date, the same fallback
            // PopulateSymbolPanel used, so an untouched picker compares equal.
            var schematicDate = _order["symbolDeliveryDate"] == string.Empty ? DateTime.Parse(_order["requestDate"]) : DateTime.Parse(_order["symbolDeliveryDate"]);

            if (dtSchDeliveryDate.Value == schematicDate)
            {
                return;
            }

            // The symbol delivery date has been changed.
            EnableUpdate();

            Log.Info($"Symbol scheduled delivery date has changed from '{schematicDate}' to '{dtSchDeliveryDate.Text}'.");
        }

        /// <summary>
        /// Mirrors CbSchematicRequired_CheckedChanged for the footprint panel and the
        /// "footprintRequired" key.
        /// </summary>
        private void CbFootprintRequired_CheckedChanged(object sender, EventArgs e)
        {
            var theCheckBox = (CheckBox)sender;

            var savedValue = _order["footprintRequired"].ToUpper() == "YES";

            if (theCheckBox.Checked)
            {
                EnableFootprintControls();
            }
            else
            {
                DisableFootprintControls();
            }

            if (theCheckBox.Checked == savedValue)
            {
                return;
            }

            // The footprint required field has been changed.
            EnableUpdate();

            Log.Info($"Footprint required check box has changed from '{savedValue}' to '{theCheckBox.Checked}'.");
        }

        /// <summary>
        /// Like the symbol status handler, the stored footprintStatus is treated as a list position
        /// and int.Parse throws on non-numeric text.
        /// </summary>
        private void CmbFootprintStatus_SelectedValueChanged(object sender, EventArgs e)
        {
            var theCombo = (ComboBox)sender;

            var savedValue = int.Parse(_order["footprintStatus"]);

            if (theCombo.SelectedIndex == savedValue)
            {
                return;
            }

            // The footprint component stage has been changed.
            EnableUpdate();

            Log.Info($"Footprint component stage has changed from '{savedValue}' to '{theCombo.SelectedIndex}'.");
        }

        /// <summary>
        /// Uses the same request date fallback as PopulateFootprintPanel for an empty footprint
        /// date.
        /// </summary>
        private void DtFootprintScheduledDeliveryDate_ValueChanged(object sender, EventArgs e)
        {
            if (_isLoading)
            {
                return;
            }

            var footprintDate = _order["footprintDeliveryDate"] == string.Empty ? DateTime.Parse(_order["requestDate"]) : DateTime.Parse(_order["footprintDeliveryDate"]);

            if (dtFootprintScheduledDeliveryDate.Value == footprintDate)
            {
                return;
            }

            // The footprint delivery date has been changed.
            EnableUpdate();

            Log.Info($"Footprint scheduled delivery date has changed from '{footprintDate}' to '{dtFootprintScheduledDeliveryDate.Text}'.");
        }

        /// <summary>
        /// While loading, PopulateBottomPanel may substitute the fallback standard; because this
        /// guard skips it, that substitution is not flagged as a change until another field changes
        /// and the record is saved.
        /// </summary>
        private void CmbStandard_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isLoading)
            {
                // Not capturing selections while loading.
                return;
            }

            var theCombo = (ComboBox)sender;

            var savedValue = _order["standard"];

            // Compared as text, so the stored standard must match an item such as "IPC-Most"
            // exactly to count as unchanged.
            if (theCombo.Text == savedValue)
            {
                return;
            }

            // The standard has been changed.
            EnableUpdate();

            Log.Info($"Standard has changed from '{savedValue}' to '{theCombo.Text}'.");
        }

        #endregion Other Form Control Events

        #endregion Form Events

        #region Control Field Access

        /// <summary>
        /// Called after the panels are populated; the three privileged roles get every section
        /// enabled, everyone else gets all sections disabled.
        /// </summary>
        private void SetFieldAccess()
        {
            // Default form control settings are role based. If the roles require a more complex
            // setup, then this function handles the changes.

            if (MainController.UserProfile.IsAdminUser || MainController.UserProfile.IsCysavexUser || MainController.UserProfile.IsLibrarian)
            {
                // Admin, Cysavex and librarian users get every panel enabled, including the
                // upload button.
                EnableTopControls();
                EnableSymbolControls();
                EnableFootprintControls();
                EnableBottomControls();
            }
            else
            {
                DisableTopControls();
                DisableSymbolControls();
                DisableFootprintControls();
                DisableBottomControls();

                // DisableSymbolControls has just hidden the zip link; it is shown again only when
                // a release file exists and the symbol status equals StatusReleased. The FPX link
                // stays hidden for these users.
                if (IsZipFileAvailable())
                {
                    // The symbol is released, so the customer can download the zip file.
                    if(IsSymbolReleased())
                        SetZipFileLinkState();
                }
            }
        }

        /// <summary>
        /// The part number box is enabled here but stays read-only from the designer, so it can be
        /// focused and copied but not edited.
        /// </summary>
        private void EnableTopControls()
        {
            dtRequestDate.Enabled = true;
            TxtCustomerRequestId.Enabled = true;
            TxtProgramName.Enabled = true;
            TxtCompany.Enabled = true;
            TxtContactName.Enabled = true;
            TxtContactEmail.Enabled = true;
            TxtManufacturer.Enabled = true;
            txtPartNumber.Enabled = true;
            TxtCaseCode.Enabled = true;
            TxtLogicalDescription.Enabled = true;
            TxtDatasheet.Enabled = true;
            CmbStandard.Enabled = true;
        }

        private void DisableTopControls()
        {
            dtRequestDate.Enabled = false;
            TxtCustomerRequestId.Enabled = false;
            TxtProgramName.Enabled = false;
            TxtCompany.Enabled = false;
            TxtContactName.Enabled = false;
            TxtContactEmail.Enabled = false;
            TxtManufacturer.Enabled = false;
            txtPartNumber.Enabled = false;
            TxtCaseCode.Enabled = false;
            TxtLogicalDescription.Enabled = false;
            TxtDatasheet.Enabled = false;
            CmbStandard.Enabled = false;
        }

        /// <summary>
        /// Called from SetFieldAccess and whenever the symbol Required box is checked.
        /// </summary>
        private void EnableSymbolControls()
        {
            // The link is made visible even without a release file; it only becomes enabled when
            // SetZipFileLinkState finds one.
            LinkZipFile.Visible = true;
            SetZipFileLinkState();

            if (MainController.UserProfile.IsAdminUser || MainController.UserProfile.IsCysavexUser)
            {
                // Only admin and Cysavex users may toggle whether a symbol is required; the
                // footprint check box is also open to librarians.
                cbSchematicRequired.Enabled = true;
            }

            TxtSchName.Enabled = true;
            cmbSchStatus.Enabled = true;
            TxtSchLibrarian.Enabled = true;
            dtSchDeliveryDate.Enabled = true;
        }

        /// <summary>
        /// Does nothing when no release file is available, leaving Visible and Enabled as they
        /// were.
        /// </summary>
        private void SetZipFileLinkState()
        {
            if (IsZipFileAvailable())
            {
                LinkZipFile.Visible = true;
                LinkZipFile.Enabled = true;
                LinkZipFile.BackColor = LinkZipFile.Enabled ? Color.Aquamarine : SystemColors.Control;
            }
        }

        private void SetFpxFileLinkState()
        {
            if (IsFpxFileAvailable())
            {
                LinkFpxFile.Visible = true;
                LinkFpxFile.Enabled = true;
                LinkFpxFile.BackColor = LinkFpxFile.Enabled ? Color.Aquamarine : SystemColors.Control;
            }
        }

        /// <summary>
        /// Hides the zip link and locks the symbol fields; the Required check box itself stays as
        /// it is so it can be checked again.
        /// </summary>
        private void DisableSymbolControls()
        {
            LinkZipFile.Visible = false;
            LinkZipFile.Enabled = false;

            TxtSchName.Enabled = false;
            cmbSchStatus.Enabled = false;
            TxtSchLibrarian.Enabled = false;
            dtSchDeliveryDate.Enabled = false;
        }

        /// <summary>
        /// Same pattern as EnableSymbolControls, with the FPX link and footprint fields.
        /// </summary>
        private void EnableFootprintControls()
        {
            LinkFpxFile.Visible = true;
            SetFpxFileLinkState();

            // Librarians may toggle footprint Required here, while the symbol Required box is
            // limited to admin and Cysavex users.
            if (MainController.UserProfile.IsAdminUser || MainController.UserProfile.IsCysavexUser || MainController.UserProfile.IsLibrarian)
            {
                cbFootprintRequired.Enabled = true;
            }

            TxtFootprintName.Enabled = true;
            cmbFootprintStatus.Enabled = true;
            TxtFootprintLibrarian.Enabled = true;
            dtFootprintScheduledDeliveryDate.Enabled = true;
        }

        private void DisableFootprintControls()
        {
            LinkFpxFile.Visible = false;
            LinkFpxFile.Enabled = false;

            TxtFootprintName.Enabled = false;
            cmbFootprintStatus.Enabled = false;
            TxtFootprintLibrarian.Enabled = false;
            dtFootprintScheduledDeliveryDate.Enabled = false;
        }

        /// <summary>
        /// The Upload button exists only for the roles that reach this method through
        /// SetFieldAccess.
        /// </summary>
        private void EnableBottomControls()
        {
            RichTbComments.Enabled = true;

            // Upload Order button
            btnUpload.Visible = true;
            btnUpload.Enabled = true;

        }

        private void DisableBottomControls()
        {
            RichTbComments.Enabled = false;

            // Upload Order button
            btnUpload.Visible = false;
            btnUpload.Enabled = false;
        }

        /// <summary>
        /// int.Parse throws if the stored status is not numeric.
        /// </summary>
        private bool IsSymbolReleased()
        {
            return int.Parse(_order["status"]) == RequestStatusCodes.StatusReleased;
        }

        /// <summary>
        /// The file details carry the status as text, so the comparison is with the string "200".
        /// </summary>
        private bool IsFpxFileAvailable()
        {
            return _fpxFile["status"] == "200";
        }

        private bool IsZipFileAvailable()
        {
            return _zipFile["status"] == "200";
        }

        #endregion Control Field Access

        #region Private Methods

        // Read the data record from the database.
        private Dictionary<string, string> LoadFieldData(int requestId)
        {
            // Returns the record as a string dictionary; null means it could not be retrieved.
            var order = PartRequestController.GetRequest(requestId);

            if (order == null)
            {
                // No order information.
                Log.Error("Unable to retrieve part request data for request ID: " + requestId);
                return null;
            }

            // Only a non-null record replaces _order, so a failed reload after an update keeps the
            // earlier values.
            _order = order;

            return order;
        }

        // Populate the form controls from a data dictionary.
        private void PopulateFormFields()
        {
            // Set before any control is touched so the guarded handlers ignore the programmatic
            // changes that follow; combo items must be added before the panels select indexes in
            // them.
            _isLoading = true;

            LoadPriorityComboBox();
            LoadComponentStatusComboBoxes();

            // Data objects and all the controls are setup. Populate the form panels.
            // Top panel fields.
            PopulateTopPanel();

            // Symbol panel fields.
            PopulateSymbolPanel();

            // Footprint panel fields.
            PopulateFootprintPanel();

            // Bottom panel fields.
            PopulateBottomPanel();

            // Cleared after all four panels, so later user edits are compared normally.
            _isLoading = false;
        }

        // Top section, order status.
        private void PopulateTopPanel()
        {
            // Part number.
            txtPartNumber.Text = _order["partNumber"];

            // ToLevel turns the stored priority text into a level.
            var requestPriority = new Request.RequestPriority();
            var priority = requestPriority.ToLevel(_order["priority"]);

            // Levels are one-based and the items zero-based, so level 3 selects index 2, the third
            // item added by LoadPriorityComboBox ("Normal").
            cmbPriority.SelectedIndex = (int)priority - 1;

            dtRequestDate.Value = DateTime.Parse(_order["requestDate"]);
            // MaxDate is set after Value, so the stored date is assigned first and the user can
            // then not pick a day after today.
            dtRequestDate.MaxDate = DateTime.Now;

            // The company name from the part request.
            TxtCompany.Text = _order["company"];

            // The contact name from the part request.
            TxtContactName.Text = _order["contactName"];

            // The contact email address from the part request.
            TxtContactEmail.Text = _order["contactEmail"];

            // Customer request id.
            TxtCustomerRequestId.Text = _order["internalPartNumber"];

            // Project name.
            TxtProgramName.Text = _order["projectName"];
        }
        /// <summary>
        /// Setting Checked first raises CbSchematicRequired_CheckedChanged, which enables or
        /// disables the symbol controls; SetFieldAccess later decides the final state.
        /// </summary>
        private void PopulateSymbolPanel()
        {
            // Logic Required label.
            cbSchematicRequired.Checked = _order["logicRequired"].ToUpper() == "YES";

            SetZipFileLinkState();

            // Symbol name.
            TxtSchName.Text = _order["schematicName"];

            // Symbol status combo box.
            cmbSchStatus.SelectedIndex = int.Parse(_order["status"]);

            // Customers cannot change the symbol status here, though SetFieldAccess runs
            // afterwards and also sets Enabled.
            if (MainController.IsCustomerUser())
            {
                cmbSchStatus.Enabled = false;
            }

            // Symbol librarian.
            TxtSchLibrarian.Text = _order["librarian"];

            // Symbol delivery date. Need to check that the date exists before setting the date field.
            dtSchDeliveryDate.Value = _order["symbolDeliveryDate"] == string.Empty ? DateTime.Parse(_order["requestDate"]) : DateTime.Parse(_order["symbolDeliveryDate"]);
        }

        /// <summary>
        /// Setting the footprint check box raises CbFootprintRequired_CheckedChanged in the same
        /// way as the symbol panel.
        /// </summary>
        private void PopulateFootprintPanel()
        {
            // Footprint Required text.
            cbFootprintRequired.Checked = _order["footprintRequired"].ToUpper() == "YES";

            // Unlike SetFpxFileLinkState, this sets Enabled from the status in both directions and
            // leaves Visible alone.
            LinkFpxFile.Enabled = _fpxFile["status"] == "200";
            LinkFpxFile.BackColor = LinkFpxFile.Enabled ? Color.Aquamarine : SystemColors.Control;

            // Footprint name.
            TxtFootprintName.Text = _order["footprintName"];

            // Footprint status combo box.
            cmbFootprintStatus.SelectedIndex = int.Parse(_order["footprintStatus"]);

            // Footprint librarian.
            TxtFootprintLibrarian.Text = _order["footprintLibrarian"];

            // Footprint delivery date.
            dtFootprintScheduledDeliveryDate.Value = _order["footprintDeliveryDate"] == string.Empty ? DateTime.Parse(_order["requestDate"]) : DateTime.Parse(_order["footprintDeliveryDate"]);
        }

        /// <summary>
        /// Besides the standard, this fills the case code, manufacturer, description, datasheet and
        /// comments, whose handlers only run on Validating and so stay quiet here.
        /// </summary>
        private void PopulateBottomPanel()
        {
            try
            {
                // Items[-1] throws for a value that is not in the list, so the fallback below runs.
                CmbStandard.SelectedItem = CmbStandard.Items[CmbStandard.Items.IndexOf(_order["standard"])];
            }
            catch (Exception ex)
            {
                // The standard has a non-standard value.
                Log.Warn("Standard is in non-standard form");
                Log.Warn(ex.Message);

                // Index 1 is "IPC-Nominal", the second designer item, used whenever the stored
                // standard is not one of the five listed values.
                CmbStandard.SelectedIndex = 1;
            }

            // Case code.
            TxtCaseCode.Text = _order["caseCode"];

            // Manufacturer.
            TxtManufacturer.Text = _order["manufacturer"];

            // Logical description.
            TxtLogicalDescription.Text = _order["logicalDescription"];

            // Datasheet address.
            TxtDatasheet.Text = _order["datasheet"];

            // The comments block.
            RichTbComments.Text = _order["comments"];
        }

        /// <summary>
        /// Both combos get the codes in list order, which is why a status index and a stored status
        /// number are used interchangeably.
        /// </summary>
        private void LoadComponentStatusComboBoxes()
        {
            // Symbol and Footprint both get the component status codes.
            foreach (Request.RequestStatusCode statusCode in RequestStatusCodes.RequestStatusCodeList)
            {
                cmbSchStatus.Items.Add(statusCode.CodeText);

                cmbFootprintStatus.Items.Add(statusCode.CodeText);
            }
        }

        /// <summary>
        /// The item order sets the index mapping used by PopulateTopPanel; items are appended, and
        /// this runs once through Load.
        /// </summary>
        private void LoadPriorityComboBox()
        {
            // Build priority combo box options.
            cmbPriority.Items.Add("Showstopper");
            cmbPriority.Items.Add("High");
            cmbPriority.Items.Add("Normal");
            cmbPriority.Items.Add("Low");
        }

        // Update the database with the form's values.
        private (bool, List<string>) UpdateDataRecord()
        {
            // Fields not shown on the form are copied unchanged from _order; every listed key must
            // exist in _order or the indexer throws before anything is sent.
            var updatedFields = new Dictionary<string, string>
            {
                // Session controlled fields.
                { "id", _order["id"] },
                { "fileLocation", _order["fileLocation"] },
                { "library", _order["library"] },
                { "material", _order["material"] },
                { "physicalDescription", _order["physicalDescription"] },
                { "releaseNotificationDate", _order["releaseNotificationDate"] },
                { "requester", _order["requester"] },
                { "requestOrigin", _order["requestOrigin"] },
                { "subDate", _order["subDate"] },
                { "technology", _order["technology"] },

                // Top panel fields.
                { "requestDate", dtRequestDate.Text },
                { "priority", cmbPriority.SelectedItem.ToString() },
                { "partNumber", txtPartNumber.Text },
                { "internalPartNumber", TxtCustomerRequestId.Text },
                { "company", TxtCompany.Text },
                { "contactName", TxtContactName.Text },
                { "contactEmail", TxtContactEmail.Text },
                { "projectName", TxtProgramName.Text },

                // Symbol panel fields.
                { "logicRequired", cbSchematicRequired.Checked ? "YES" : "NO" },
                { "status", cmbSchStatus.SelectedIndex.ToString() },
                { "schematicName", TxtSchName.Text },
                { "logicalDescription", TxtLogicalDescription.Text },
                { "librarian", TxtSchLibrarian.Text },
                { "symbolDeliveryDate", DateTime.Parse(dtSchDeliveryDate.Text).ToString("yyyy-MM-dd") },

                // Footprint panel fields.
                { "footprintRequired", cbFootprintRequired.Checked ? "YES" : "NO" },
                { "footprintStatus", cmbFootprintStatus.SelectedIndex.ToString() },
                { "footprintName", TxtFootprintName.Text },
                { "footprintLibrarian", TxtFootprintLibrarian.Text },
                { "footprintDeliveryDate", DateTime.Parse(dtFootprintScheduledDeliveryDate.Text).ToString("yyyy-MM-dd") },
                { "footprintStatusDate", _order["footprintStatusDate"] },

                // Bottom panel fields.
                { "caseCode", TxtCaseCode.Text },
                { "manufacturer", TxtManufacturer.Text },
                { "standard", CmbStandard.Text },
                { "datasheet", TxtDatasheet.Text },
                { "comments", RichTbComments.Text },
            };

            // Stays empty when an exception occurs, so the caller falls back to its generic
            // message.
            var errors = new List<string>();

            try
            {
                // A status other than the string "200" is treated as a rejection with its error
                // list.
                var result = PartRequestController.Update(updatedFields);

                if (result.Status != "200")
                {
                    Log.Warn("Error while updating part request " + _order["id"]);
                    Log.Warn("Error message is: " + result.Message);

                    // Every server error is kept and logged; ButtonUpdate_Click shows only the
                    // first.
                    foreach (string message in result.Errors)
                    {
                        errors.Add(message);
                        Log.Warn("Detail: " + message);
                    }

                    return (false, errors);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and reported as a plain failure with no messages.
                Log.Error("Error encountered when calling Update(). ");
                Log.Error("Message is '" + ex.Message + "'");

                return (false, errors);
            }

            // Success returns a null list, which ButtonUpdate_Click never reads.
            return (true, null);
        }

        /// <summary>
        /// The request date is written as the picker's MM/dd/yyyy text, while both delivery dates
        /// in UpdateDataRecord are re-parsed and written as yyyy-MM-dd; this method only opens
        /// download links.
        /// </summary>
        private void VisitLink(string uri)
        {
            // The "url" value from the file details is appended directly to this base address.
            var url = (System.Configuration.ConfigurationManager.AppSettings["PartsLibraryApiUrl"] ?? "https://api.parts-library.example") + uri;

            // The whole address, base plus relative path, is logged before opening.
            Log.Info($"Downloading '{url}'");

            (uri == _fpxFile["url"] ? LinkFpxFile : LinkZipFile).LinkVisited = true;

            // Process.Start hands the address to the system's default handler; exceptions reach
            // the calling link handler, which shows the error box.
            Process.Start(url);
        }

        /// <summary>
        /// The only place that sets _dataChanged, shared by every change handler.
        /// </summary>
        private void EnableUpdate()
        {
            _dataChanged = true;
            btnUpdate.Enabled = true;
        }

        /// <summary>
        /// Called only after a successful update, resetting both the close prompt and the Update
        /// button.
        /// </summary>
        private void DisableUpdate()
        {
            _dataChanged = false;
            btnUpdate.Enabled = false;
        }

        // Get the information about the current order's files, fpx, zip, and PNG
        private void GetFileStatus()
        {
            // Each call replaces both dictionaries; the form only reads their "status" and "url"
            // keys.
            _zipFile = FormRequestViewEditController.GetReleaseFileDetails(RequestId);
            _fpxFile = FormRequestViewEditController.GetFpxFileDetails(RequestId);
        }

        #endregion Private Methods
    }
}
