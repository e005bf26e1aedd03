/*
 * Signs a user in. ButtonLogin_Click sends the trimmed user name and the EncryptPassword result of
 * the password as one JSON object to Form1Controller.AuthorizeUser. A non-null reply is copied
 * into a new MainController.UserProfile, and the dialog then closes with OK. A refused sign-in
 * only shows a message and leaves the dialog open for another try. The Forgot and Request buttons
 * open further prompts without closing it. The forgot flow chains two InputDialog prompts and then
 * shows the server's message.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TELRERIX.Controllers;
using TELRERIX.Data;
using TELRERIX.Forms;
using TELRERIX.Profile;
using log4net;
using Newtonsoft.Json;

namespace TELRERIX.Dialogs;

/// <summary>
///     Asks for the user name and password and signs the user in; on success MainController.UserProfile
///     holds the user and the dialog closes with OK.
/// </summary>
internal class FormLogin : Form
{
    private static readonly ILog Log = LogManager.GetLogger(typeof(FormLogin));

    internal readonly TextBox TextBoxUsername = new() { Width = 220 };
    internal readonly TextBox TextBoxPassword = new() { Width = 220, UseSystemPasswordChar = true };
    internal readonly Label LabelMessage = new() { AutoSize = true, ForeColor = System.Drawing.Color.DarkRed };
    internal readonly Button ButtonLogin = new() { Text = "Log in", AutoSize = true };

    public FormLogin()
    {
        Text = "TELRERIX - Log in";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterScreen;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowIcon = false;
        ClientSize = new System.Drawing.Size(300, 200);

        var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, AutoSize = true };
        var buttonForgot = new Button { Text = "Forgot password...", AutoSize = true };
        var buttonRequest = new Button { Text = "Request account...", AutoSize = true };
        ButtonLogin.Click += ButtonLogin_Click;
        buttonForgot.Click += ButtonForgot_Click;
        // The request dialog is shown modally over this one; its result is not read and the login
        // dialog stays open.
        buttonRequest.Click += (_, _) => new FormRequestAccount().ShowDialog(this);
        // Enter triggers ButtonLogin through AcceptButton. Escape and the Cancel button close the
        // dialog with Cancel, so the caller can tell them from a successful sign-in.
        AcceptButton = ButtonLogin;
        CancelButton = buttonCancel;

        var layout = new FlowLayoutPanel
        {
            FlowDirection = FlowDirection.TopDown, Dock = DockStyle.Fill, Padding = new Padding(10), WrapContents = false
        };
        layout.Controls.Add(new Label { Text = "User name:", AutoSize = true });
        layout.Controls.Add(TextBoxUsername);
        layout.Controls.Add(new Label { Text = "Password:", AutoSize = true });
        layout.Controls.Add(TextBoxPassword);
        layout.Controls.Add(LabelMessage);
        var buttons = new FlowLayoutPanel { AutoSize = true };
        buttons.Controls.AddRange(new Control[] { ButtonLogin, buttonCancel });
        layout.Controls.Add(buttons);
        var links = new FlowLayoutPanel { AutoSize = true };
        links.Controls.AddRange(new Control[] { buttonForgot, buttonRequest });
        layout.Controls.Add(links);
        Controls.Add(layout);
    }

    private void ButtonLogin_Click(object sender, EventArgs e)
    {
        // Only the EncryptPassword result of the typed password goes into the JSON; the user name
        // is trimmed but the password is not.
        var bundle = new Dictionary<string, string>
        {
            { "username", TextBoxUsername.Text.Trim() },
            { "password", UserAccountController.EncryptPassword(TextBoxPassword.Text) }
        };
        var user = Form1Controller.AuthorizeUser(JsonConvert.SerializeObject(bundle));
        // A null reply is the only refusal checked, so one message covers both a wrong password
        // and a locked account.
        if (user == null)
        {
            Log.Info($"Log in refused for '{TextBoxUsername.Text}'.");
            LabelMessage.Text = "The user name or password is not valid, or the account is locked.";
            return;
        }

        // The profile object is replaced before UpdateUserProfile is given the reply's fields.
        // Locked counts as true for any value other than "0", and the version comes from the
        // running application.
        MainController.UserProfile = new UserProfile();
        MainController.UpdateUserProfile(user["Username"], int.Parse(user["Id"]), user["Name"], user["Email"],
            user["PhoneNumber"], user["Company"], int.Parse(user["CompanyId"]), Application.ProductVersion,
            user["PrimaryRole"], user["Locked"] != "0");
        // Setting DialogResult to OK is what tells the caller of ShowDialog that the sign-in
        // succeeded.
        DialogResult = DialogResult.OK;
        Close();
    }

    private void ButtonForgot_Click(object sender, EventArgs e)
    {
        // The name already typed on the form is offered as the default; a cancelled or blank
        // answer at either prompt ends the flow without calling the API.
        var username = InputDialog.Ask("Forgot password", "User name:", TextBoxUsername.Text.Trim());
        if (string.IsNullOrEmpty(username)) return;
        var email = InputDialog.Ask("Forgot password", "Email address of the account:");
        if (string.IsNullOrEmpty(email)) return;

        var payload = new Dictionary<string, string> { { "username", username }, { "email", email } };
        var result = RestEndpoints.ForgotPassword(JsonConvert.SerializeObject(payload));
        // The server's "message" entry is shown when present; a null reply, or one without that
        // entry, gives a generic failure text.
        MessageBox.Show(result != null && result.ContainsKey("message") ? result["message"] : "The request failed.",
            "Forgot password", MessageBoxButtons.OK);
    }
}
