/*
 * Drives the account controllers, REST endpoints and admin forms against the backend, then checks
 * what each action leaves behind. RequestAccount posts a request anonymously and then switches to
 * the admin session to fetch the new profile. NewUser also unlocks that profile and saves it, as
 * the admin's Save does. The tests share global state through Session, MainController.UserProfile
 * and the HttpConnection cookies, so each test first sets up the login it needs. Tests that act as
 * a visitor clear the profile and cookies first. Each test uses its own username, so the accounts
 * it creates are kept apart from other tests' accounts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using TELRERIX.Controllers;
using TELRERIX.Data;
using TELRERIX.Forms;
using TELRERIX.Profile;
using Xunit;

namespace TELRERIX.Tests;

/// <summary>
///     Forgot password, requesting an account, changing one's password, logging out, and the admin
///     lists of users, companies and manufacturers.
/// </summary>
public class AccountTests
{
    /// <summary>
    ///     Requests an account as FormRequestAccount sends it; returns the profile the admin list shows.
    /// </summary>
    private static UserProfile RequestAccount(string username, string password)
    {
        var profile = new Dictionary<string, string>
        {
            { "Username", username }, { "Name", "Acct " + username }, { "Email", username + "@acme.example" },
            { "Company", "Acme Robotics" }, { "PhoneNumber", "555-0100" },
            { "Password", UserAccountController.EncryptPassword(password) }
        };
        Assert.True(FormRequestAccountController.AddUser(JsonConvert.SerializeObject(profile)));
        // Without a session the user list comes back empty (LogOutLeavesNoProfileAndNoSession
        // shows this), so the helper logs in as admin. Callers are still logged in as admin when
        // it returns.
        Session.LogInAsAdmin();
        // Single throws if the username is missing or appears twice, so a failed or repeated
        // request fails the test here.
        return FormUserProfileAdminController.GetUserList().Single(u => u.AccountName == username);
    }

    /// <summary>
    ///     Requests an account and unlocks it as the admin's Save does.
    /// </summary>
    private static UserProfile NewUser(string username, string password)
    {
        var user = RequestAccount(username, password);
        // A requested account starts locked (RequestedAccountIsRefusedUntilUnlocked checks this),
        // so the profile must be unlocked and saved before the user can log in.
        user.IsAccountLocked = false;
        Assert.True(FormUserProfileAdminController.UpdateUserDetails(user));
        return user;
    }

    /// <summary>
    /// Sends the lowercase username/email keys and returns the parsed reply, which the tests read
    /// for its status and message entries.
    /// </summary>
    private static Dictionary<string, string> ForgotPassword(string username, string email)
    {
        var payload = new Dictionary<string, string> { { "username", username }, { "email", email } };
        return RestEndpoints.ForgotPassword(JsonConvert.SerializeObject(payload));
    }

    [Fact]
    public void ForgotPasswordResetsOnlyAMatchingUser()
    {
        NewUser("acct-forgot", "forgot123");
        // Clearing both the profile and the cookies makes the request anonymous, as it would be
        // from the login screen.
        MainController.ClearUserProfile();
        HttpConnection.RemoveCookies();

        // A wrong email is answered with status 404 and a non-empty message, and the login right
        // after proves the password was left as it was.
        var refused = ForgotPassword("acct-forgot", "someone@else.example");
        Assert.Equal("404", refused["status"]);
        Assert.False(string.IsNullOrEmpty(refused["message"]));
        Assert.True(Session.LogIn("acct-forgot", "forgot123"));

        // The cookies are cleared again because the successful login just set up a session.
        HttpConnection.RemoveCookies();
        var reset = ForgotPassword("acct-forgot", "acct-forgot@acme.example");
        Assert.Equal("200", reset["status"]);
        Assert.Contains("acct-forgot@acme.example", reset["message"]);
        // After a reset for the matching address, the reply names that address and the old
        // password no longer logs in.
        Assert.False(Session.LogIn("acct-forgot", "forgot123"));
    }

    [Fact]
    public void RequestedAccountIsRefusedUntilUnlocked()
    {
        MainController.ClearUserProfile();
        HttpConnection.RemoveCookies();
        // The mismatched repeat is reported even though 'admin' is also taken, so the password
        // check wins over the username check; once the repeat matches, the taken name gets its own
        // message.
        using (var form = new FormRequestAccount())
        {
            form.Show();
            Assert.Contains("Acme Robotics", form.ComboBoxCompany.Items.Cast<string>());
            form.TextBoxUsername.Text = "admin";
            form.TextBoxName.Text = "Someone";
            form.TextBoxEmail.Text = "someone@acme.example";
            form.ComboBoxCompany.SelectedItem = "Acme Robotics";
            form.TextBoxPassword.Text = "secret123";
            form.TextBoxPasswordRepeat.Text = "secret124";
            form.ButtonSubmit.PerformClick();
            Assert.Equal("The passwords do not match.", form.LabelMessage.Text);
            form.TextBoxPasswordRepeat.Text = "secret123";
            form.ButtonSubmit.PerformClick();
            Assert.Equal("The user name 'admin' is already taken.", form.LabelMessage.Text);
        }

        // A new request takes the username and leaves a locked Customer account. A second AddUser
        // with the same username then fails, even with a partial payload.
        Assert.True(FormRequestAccountController.IsUsernameAvailable("acct-request"));
        var user = RequestAccount("acct-request", "request123");
        Assert.True(user.IsAccountLocked);
        Assert.Equal("Customer", user.PrimaryRole);
        Assert.False(FormRequestAccountController.IsUsernameAvailable("acct-request"));
        Assert.False(FormRequestAccountController.AddUser(JsonConvert.SerializeObject(
            new Dictionary<string, string> { { "Username", "acct-request" }, { "Password", "x" } })));
        // The locked account cannot log in until the admin saves the profile with IsAccountLocked
        // set to false.
        Assert.False(Session.LogIn("acct-request", "request123"));

        Session.LogInAsAdmin();
        user.IsAccountLocked = false;
        Assert.True(FormUserProfileAdminController.UpdateUserDetails(user));
        Assert.True(Session.LogIn("acct-request", "request123"));
    }

    [Fact]
    public void ChangedPasswordReplacesTheOldOne()
    {
        NewUser("acct-change", "change123");
        Assert.True(Session.LogIn("acct-change", "change123"));
        // The logged-in profile supplies the Id and account name that UpdatePassword needs.
        var me = MainController.UserProfile;

        // UpdatePassword answers false when the change went through, as FormUserPasswordChange reads it.
        Assert.False(UserAccountController.UpdatePassword(me.Id, me.AccountName,
            UserAccountController.EncryptPassword("changed456")));
        // For an Id that does not exist, the call answers true, which is the opposite of the
        // success value above.
        Assert.True(UserAccountController.UpdatePassword(999999, "acct-nobody",
            UserAccountController.EncryptPassword("changed456")));

        // The old password fails and the new one works, which proves the stored value was replaced
        // rather than added.
        Assert.False(Session.LogIn("acct-change", "change123"));
        Assert.True(Session.LogIn("acct-change", "changed456"));
    }

    [Fact]
    public void LogOutLeavesNoProfileAndNoSession()
    {
        // Logging in as admin first gives the desktop a session to log out of.
        Session.LogInAsAdmin();
        using var desktop = new FormDesktop();
        desktop.Show();

        // An exception inside the closing window reaches Application.ThreadException (a dialog on Windows).
        var thrown = new List<Exception>();
        // Collects the exceptions so the test can assert that none occurred; the finally block
        // detaches the handler so later tests get the default handling again.
        ThreadExceptionEventHandler record = (_, e) => thrown.Add(e.Exception);
        Application.ThreadException += record;
        try
        {
            // The menus are found by their text, so renaming File or Log out breaks these lookups.
            var file = desktop.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "File");
            file.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "Log out").PerformClick();
        }
        finally
        {
            Application.ThreadException -= record;
        }

        Assert.Empty(thrown);
        // Logging out must set LoggedOut, clear the profile, blank the session id and the token,
        // and leave the admin list unreadable (empty).
        Assert.True(desktop.LoggedOut);
        Assert.Null(MainController.UserProfile);
        Assert.Equal("", HttpConnection.SessionId);
        Assert.Equal("", HttpConnection.Token);
        Assert.Empty(FormUserProfileAdminController.GetUserList());

        // Logging back in brings the list back, which shows the emptiness came from the logout and
        // not from missing data.
        Session.LogInAsAdmin();
        Assert.NotEmpty(FormUserProfileAdminController.GetUserList());
    }

    [Fact]
    public void AdminEditsUsersAndSeesTheUpdateOnReload()
    {
        // The requested account starts locked and shows up in the admin grid next to the seeded
        // admin and customer users.
        var user = RequestAccount("acct-admin", "admin456");
        using var form = new FormUserProfileAdmin();
        form.Show();

        var usernames = form.GridUsers.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Username"].Value).ToList();
        Assert.Contains("admin", usernames);
        Assert.Contains("customer", usernames);
        // Row() looks the row up again on every call, so the checks after Save read whatever the
        // grid holds after its reload.
        DataGridViewRow Row() => form.GridUsers.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Username"].Value == "acct-admin");
        Assert.Equal(true, Row().Cells["Locked"].Value);

        Row().Cells["Name"].Value = "Acct Renamed";
        Row().Cells["Role"].Value = "Librarian";
        Row().Cells["Locked"].Value = false;
        // Three cells of one row are edited and a single Save reports one saved row. The role
        // change is then visible through the user's own login as IsLibrarian.
        form.ButtonSave.PerformClick();

        Assert.Equal("1 saved, 0 failed.", form.LabelStatus.Text);
        Assert.Equal("Acct Renamed", Row().Cells["Name"].Value);
        Assert.Equal("Librarian", Row().Cells["Role"].Value);
        Assert.Equal(false, Row().Cells["Locked"].Value);
        Assert.True(Session.LogIn("acct-admin", "admin456"));
        Assert.True(MainController.UserProfile.IsLibrarian);

        Session.LogInAsAdmin();
        // An unknown Id is refused. Deleting the user removes it from the list and stops its
        // login.
        Assert.False(FormUserProfileAdminController.UpdateUserDetails(new UserProfile { Id = 999999, PrimaryRole = "Customer" }));
        UserAccountController.DeleteUserById(user.Id);
        Assert.DoesNotContain(FormUserProfileAdminController.GetUserList(), u => u.Id == user.Id);
        Assert.False(Session.LogIn("acct-admin", "admin456"));
    }

    [Fact]
    public void AdminAddsRenamesHidesAndDeletesACompany()
    {
        Session.LogInAsAdmin();
        using var form = new FormCompaniesAdmin();
        form.Show();
        // Returns null when no row has that name, which the test uses to check that an old name is
        // gone.
        DataGridViewRow Row(string name) => form.GridCompanies.Rows.Cast<DataGridViewRow>()
            .SingleOrDefault(r => (string)r.Cells["Name"].Value == name);

        // Add with an empty box only prompts for a name. A second add of a name that already
        // exists is refused.
        form.ButtonAdd.PerformClick();
        Assert.Equal("Enter the name of the new company.", form.LabelStatus.Text);
        form.TextBoxNewCompany.Text = "Acct Co Alpha";
        form.ButtonAdd.PerformClick();
        Assert.Equal("Added 'Acct Co Alpha'.", form.LabelStatus.Text);
        Assert.Equal(true, Row("Acct Co Alpha").Cells["Active"].Value);
        form.TextBoxNewCompany.Text = "Acct Co Alpha";
        form.ButtonAdd.PerformClick();
        Assert.Equal("Unable to add 'Acct Co Alpha'.", form.LabelStatus.Text);

        var id = Convert.ToInt32(Row("Acct Co Alpha").Cells["Id"].Value);
        // The new name has a trailing space, so the next line finds the row under that exact text.
        // After Save the grid shows the name trimmed to 'Acct Co Beta', and the old name is gone.
        Row("Acct Co Alpha").Cells["Name"].Value = "Acct Co Beta ";
        Row("Acct Co Beta ").Cells["Active"].Value = false;
        form.ButtonSave.PerformClick();
        Assert.Equal("1 saved, 0 failed.", form.LabelStatus.Text);
        Assert.Equal(false, Row("Acct Co Beta").Cells["Active"].Value);
        Assert.Null(Row("Acct Co Alpha"));
        Assert.Contains(FormCompaniesAdminController.GetAllCompaniesList(), c => c.Id == id && c.Name == "Acct Co Beta" && !c.Active);
        // The inactive company stays in the admin list but is left out of RestLoadCompanies.
        Assert.DoesNotContain(Form1Controller.RestLoadCompanies(), c => c["rowID"] == id.ToString());

        FormCompaniesAdminController.DeleteCompanyById(id);
        Assert.DoesNotContain(FormCompaniesAdminController.GetAllCompaniesList(), c => c.Id == id);
    }

    [Fact]
    public void AdminAddsRenamesAndDeletesAManufacturer()
    {
        Session.LogInAsAdmin();
        // A controller instance is built and thrown away before any of its static members are
        // used.
        _ = new ManufacturerController();
        Assert.NotEmpty(ManufacturerController.GetList());

        // Add refuses a name that already exists and an empty name. Update accepts a name
        // containing '&' and replaces the old name. Update and Delete answer false for an unknown
        // or already deleted Id.
        Assert.True(ManufacturerController.Add("Acct Mfg One"));
        var added = ManufacturerController.GetList().Single(m => m.Company == "Acct Mfg One");
        Assert.False(ManufacturerController.Add("Acct Mfg One"));
        Assert.False(ManufacturerController.Add(""));

        Assert.True(ManufacturerController.Update(added.Id, "Acct Mfg Two & Sons"));
        Assert.Contains(ManufacturerController.GetList(), m => m.Id == added.Id && m.Company == "Acct Mfg Two & Sons");
        Assert.DoesNotContain(ManufacturerController.GetList(), m => m.Company == "Acct Mfg One");
        Assert.False(ManufacturerController.Update(999999, "Acct Mfg Nobody"));

        Assert.True(ManufacturerController.Delete(added.Id));
        Assert.DoesNotContain(ManufacturerController.GetList(), m => m.Id == added.Id);
        Assert.False(ManufacturerController.Delete(added.Id));
    }
}
