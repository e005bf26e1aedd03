/*
 * Collects the details for a new account, checks them on the form and sends them as one JSON
 * object through FormRequestAccountController.AddUser. The company list is loaded when the form
 * opens. The user name is checked for availability when its box loses focus, and again on Submit
 * once the other checks pass. LabelMessage shows the last problem found, and the form closes with
 * OK only after AddUser reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TELRERIX.Controllers;
using log4net;
using Newtonsoft.Json;

namespace TELRERIX.Forms;

/// <summary>
///     Lets a visitor ask for an account from the login dialog. The account is created locked and
///     must be unlocked by an administrator; on success the form closes with OK.
/// </summary>
public class FormRequestAccount : Form
{
    private static readonly ILog Log = LogManager.GetLogger(typeof(FormRequestAccount));

    internal readonly TextBox TextBoxUsername = new() { Width = 220 };
    internal readonly TextBox TextBoxName = new() { Width = 220 };
    internal readonly TextBox TextBoxEmail = new() { Width = 220 };
    /// <summary>
    /// DropDownList allows only loaded company names; with nothing chosen, Text is empty and an
    /// empty Company is sent.
    /// </summary>
    internal readonly ComboBox ComboBoxCompany = new() { Width = 220, DropDownStyle = ComboBoxStyle.DropDownList };
    internal readonly TextBox TextBoxPhone = new() { Width = 220 };
    internal readonly TextBox TextBoxPassword = new() { Width = 220, UseSystemPasswordChar = true };
    internal readonly TextBox TextBoxPasswordRepeat = new() { Width = 220, UseSystemPasswordChar = true };
    internal readonly Label LabelMessage = new() { AutoSize = true, ForeColor = System.Drawing.Color.DarkRed };
    internal readonly Button ButtonSubmit = new() { Text = "Submit", AutoSize = true };

    public FormRequestAccount()
    {
        Text = "TELRERIX - Request an account";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowIcon = false;
        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;

        // Cancel closes the dialog through its DialogResult with no handler. Submit has none, so
        // the form stays open until ButtonSubmit_Click closes it.
        var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, AutoSize = true };
        ButtonSubmit.Click += ButtonSubmit_Click;
        TextBoxUsername.Leave += TextBoxUsername_Leave;
        AcceptButton = ButtonSubmit;
        CancelButton = buttonCancel;

        // Controls are added without cell positions, so they flow across two columns: each caption
        // lands in column 0 and its control in column 1.
        var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(10) };
        AddRow(table, "User name:", TextBoxUsername);
        AddRow(table, "Name:", TextBoxName);
        AddRow(table, "Email:", TextBoxEmail);
        AddRow(table, "Company:", ComboBoxCompany);
        AddRow(table, "Phone:", TextBoxPhone);
        AddRow(table, "Password:", TextBoxPassword);
        AddRow(table, "Repeat password:", TextBoxPasswordRepeat);
        table.Controls.Add(LabelMessage);
        table.SetColumnSpan(LabelMessage, 2);
        var buttons = new FlowLayoutPanel { AutoSize = true };
        buttons.Controls.AddRange(new Control[] { ButtonSubmit, buttonCancel });
        table.Controls.Add(buttons);
        table.SetColumnSpan(buttons, 2);
        Controls.Add(table);

        Load += FormRequestAccount_Load;
    }

    private static void AddRow(TableLayoutPanel table, string caption, Control control)
    {
        table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
        table.Controls.Add(control);
    }

    private void FormRequestAccount_Load(object sender, EventArgs e)
    {
        try
        {
            // A null list is treated as empty, and entries without a companyName key are skipped
            // rather than failing on the lookup.
            var companies = Form1Controller.RestLoadCompanies() ?? new List<Dictionary<string, string>>();
            ComboBoxCompany.Items.AddRange(companies.Where(c => c.ContainsKey("companyName"))
                .Select(c => (object)c["companyName"]).ToArray());
        }
        catch (Exception ex)
        {
            // On failure the combo stays empty and the rest of the form still works.
            Log.Error($"Unable to load the company list: {ex.Message}");
            LabelMessage.Text = "Unable to load the company list.";
        }
    }

    private void TextBoxUsername_Leave(object sender, EventArgs e)
    {
        // Trimmed as at Submit, so the name checked is the one that will be sent; an empty box
        // makes no call.
        var username = TextBoxUsername.Text.Trim();
        if (username.Length == 0) return;
        // An available name clears any earlier message.
        LabelMessage.Text = CheckUsername(username) ?? "";
    }

    /// <summary>
    ///     Returns why the user name cannot be used, or null when it is available.
    /// </summary>
    private static string CheckUsername(string username)
    {
        try
        {
            return FormRequestAccountController.IsUsernameAvailable(username)
                ? null
                : $"The user name '{username}' is already taken.";
        }
        catch (Exception ex)
        {
            // A failed check also returns a message, so Submit refuses to send while availability
            // cannot be confirmed.
            Log.Error($"Unable to check the user name '{username}': {ex.Message}");
            return "Unable to check whether the user name is available.";
        }
    }

    private void ButtonSubmit_Click(object sender, EventArgs e)
    {
        var username = TextBoxUsername.Text.Trim();
        string problem = null;
        // Checks run in order and only the first problem is shown. For example, an empty name with
        // mismatched passwords reports only "Enter your name.". Passwords are compared as typed,
        // untrimmed.
        if (username.Length == 0) problem = "Enter a user name.";
        else if (TextBoxName.Text.Trim().Length == 0) problem = "Enter your name.";
        else if (TextBoxEmail.Text.Trim().Length == 0) problem = "Enter your email address.";
        else if (TextBoxPassword.Text.Length == 0) problem = "Enter a password.";
        else if (TextBoxPassword.Text != TextBoxPasswordRepeat.Text) problem = "The passwords do not match.";
        // The availability call is made only when every local check passed, because ??= skips it
        // once problem is set.
        problem ??= CheckUsername(username);
        if (problem != null)
        {
            LabelMessage.Text = problem;
            return;
        }

        // The password goes through UserAccountController.EncryptPassword before it enters the
        // JSON; the other text fields are trimmed, and the company is sent as the combo shows it.
        var profile = new Dictionary<string, string>
        {
            { "Username", username },
            { "Name", TextBoxName.Text.Trim() },
            { "Email", TextBoxEmail.Text.Trim() },
            { "Company", ComboBoxCompany.Text },
            { "PhoneNumber", TextBoxPhone.Text.Trim() },
            { "Password", UserAccountController.EncryptPassword(TextBoxPassword.Text) }
        };
        if (!FormRequestAccountController.AddUser(JsonConvert.SerializeObject(profile)))
        {
            Log.Warn($"The account request for '{username}' failed.");
            LabelMessage.Text = "The account request failed. Please try again later.";
            return;
        }

        Log.Info($"Account requested for '{username}'.");
        LabelMessage.Text = "";
        MessageBox.Show(this,
            "Your account has been requested. An administrator must unlock it before you can log in.",
            "Request an account", MessageBoxButtons.OK, MessageBoxIcon.Information);
        // Setting DialogResult before Close makes ShowDialog return OK to the caller.
        DialogResult = DialogResult.OK;
        Close();
    }
}
