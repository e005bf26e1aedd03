/*
 * Shows a small modal prompt with one text box and OK and Cancel buttons, and hands back the
 * trimmed text through the static Ask, the only way to create it.
 */
using System.Windows.Forms;

namespace TELRERIX.Dialogs;

/// <summary>
///     Asks for one line of text.
/// </summary>
internal class InputDialog : Form
{
    private readonly TextBox _textBoxValue = new() { Width = 280 };

    private InputDialog(string title, string prompt, string value)
    {
        Text = title;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowIcon = false;
        // GrowAndShrink lets the form fit the flow layout, so a long prompt widens the window
        // instead of being cut off.
        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _textBoxValue.Text = value;

        // Buttons carrying a DialogResult close the modal form with that result when clicked,
        // without any Click handler.
        var buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
        var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        AcceptButton = buttonOk;
        CancelButton = buttonCancel;
        var layout = new FlowLayoutPanel
        {
            FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(10), WrapContents = false
        };
        layout.Controls.Add(new Label { Text = prompt, AutoSize = true });
        layout.Controls.Add(_textBoxValue);
        var buttons = new FlowLayoutPanel { AutoSize = true };
        buttons.Controls.Add(buttonOk);
        buttons.Controls.Add(buttonCancel);
        layout.Controls.Add(buttons);
        Controls.Add(layout);
    }

    /// <summary>
    ///     Shows the prompt; returns the text entered, or null when the dialog is cancelled.
    /// </summary>
    public static string Ask(string title, string prompt, string value = "")
    {
        using var dialog = new InputDialog(title, prompt, value);
        // The text box can still be read after ShowDialog returns because the form is only
        // disposed when the using ends. A whitespace-only entry comes back as an empty string,
        // which the callers here treat like a cancel.
        return dialog.ShowDialog() == DialogResult.OK ? dialog._textBoxValue.Text.Trim() : null;
    }
}
