/*
 * Exchanges values with its caller through static fields. The caller sets IsCompanyUser, IsLogic
 * and IsFootprint; Load turns them into the status choices and the two check boxes; OK writes the
 * chosen status text and ticks back into NewStatus, IsLogic and IsFootprint. Cancel writes
 * nothing, so the fields then still hold the caller's own values, and the dialog result must be
 * checked before they are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TELRERIX.Controllers;

namespace TELRERIX.Forms;

/// <summary>
///     Asks for a request's new status and the components it applies to. DesktopController sets the
///     static members before the dialog is shown and reads them after it closes.
/// </summary>
public class FormUpdateStatus : Form
{
    public static int Component;
    public static bool IsLogic;
    public static bool IsFootprint;
    public static bool IsCompanyUser;
    public static string NewStatus = "";

    /// <summary>
    ///     The statuses a customer may set, as FormRequestViewEdit offers them.
    /// </summary>
    private static readonly List<int> CustomerStatusCodes = new()
    {
        RequestStatusCodes.StatusHoldForInfo,
        RequestStatusCodes.StatusReuse,
        RequestStatusCodes.StatusPtEntry,
        RequestStatusCodes.StatusQcChangesRequired,
        RequestStatusCodes.StatusQcOk
    };

    private readonly ComboBox _comboBoxStatus = new() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 220 };
    private readonly CheckBox _checkBoxSymbol = new() { Text = "Symbol", AutoSize = true };
    private readonly CheckBox _checkBoxFootprint = new() { Text = "Footprint", AutoSize = true };

    public FormUpdateStatus()
    {
        Text = "Update Status";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowIcon = false;
        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;

        // OK closes the dialog with DialogResult.OK after ButtonOk_Click has run.
        var buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
        var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        buttonOk.Click += ButtonOk_Click;
        AcceptButton = buttonOk;
        CancelButton = buttonCancel;

        var layout = new FlowLayoutPanel
        {
            FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(10), WrapContents = false
        };
        layout.Controls.Add(new Label { Text = "New status:", AutoSize = true });
        layout.Controls.Add(_comboBoxStatus);
        layout.Controls.Add(_checkBoxSymbol);
        layout.Controls.Add(_checkBoxFootprint);
        var buttons = new FlowLayoutPanel { AutoSize = true };
        buttons.Controls.Add(buttonOk);
        buttons.Controls.Add(buttonCancel);
        layout.Controls.Add(buttons);
        Controls.Add(layout);

        Load += FormUpdateStatus_Load;
    }

    private void FormUpdateStatus_Load(object sender, EventArgs e)
    {
        // A company user gets every status in RequestStatusCodeList; anyone else gets only those
        // whose Code is in CustomerStatusCodes. The combo holds the display text, which is what
        // NewStatus receives.
        _comboBoxStatus.Items.AddRange(RequestStatusCodes.RequestStatusCodeList
            .Where(x => IsCompanyUser || CustomerStatusCodes.Contains(x.Code))
            .Select(x => (object)x.CodeText).ToArray());
        // With no status to offer nothing is selected, and OK then stores an empty NewStatus.
        if (_comboBoxStatus.Items.Count > 0) _comboBoxStatus.SelectedIndex = 0;

        // A component the caller did not flag is shown unticked and disabled, so OK can clear a
        // tick but never add one.
        _checkBoxSymbol.Checked = _checkBoxSymbol.Enabled = IsLogic;
        _checkBoxFootprint.Checked = _checkBoxFootprint.Enabled = IsFootprint;
    }

    private void ButtonOk_Click(object sender, EventArgs e)
    {
        NewStatus = _comboBoxStatus.Text;
        IsLogic = _checkBoxSymbol.Checked;
        IsFootprint = _checkBoxFootprint.Checked;
    }
}
