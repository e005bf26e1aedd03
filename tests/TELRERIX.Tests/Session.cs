using System.Collections.Generic;
using Newtonsoft.Json;
using TELRERIX.Controllers;
using TELRERIX.Data;
using TELRERIX.Dialogs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TELRERIX.Tests;

/// <summary>
///     Starts the client as Program does and signs users in through the login dialog, against the
///     API stand-in that the test command starts.
/// </summary>
internal static class Session
{
    static Session()
    {
        new MainController();
        MainController.InitRest();
        Form1Controller.CheckOrCreateDownloadFolders();
        new RequestStatusCodes();
    }

    /// <summary>
    ///     Signs out whoever is signed in, then signs in through FormLogin; true when it accepts.
    /// </summary>
    public static bool LogIn(string username, string password)
    {
        MainController.ClearUserProfile();
        HttpConnection.RemoveCookies();
        using var login = new FormLogin();
        login.Show();
        login.TextBoxUsername.Text = username;
        login.TextBoxPassword.Text = password;
        login.ButtonLogin.PerformClick();
        return MainController.UserProfile != null;
    }

    public static void LogInAsAdmin()
    {
        Assert.True(LogIn("admin", "admin123"));
    }

    /// <summary>
    ///     Adds an open request for both components of the given part number; returns its id.
    /// </summary>
    public static int AddRequest(string partNumber, string manufacturer = "Texas Instruments")
    {
        var request = new Dictionary<string, string>
        {
            { "ptPN", partNumber }, { "ptM", manufacturer }, { "Priority", "High" }, { "Company", "Acme Robotics" },
            { "ptCC", "TO-220" }, { "ptLD", "Test part" }, { "ptD", "http://localhost/cadlib/datasheets/lm317t.pdf" },
            { "ContactName", "Test" }, { "ContactEmail", "test@acme.example" }, { "ReqDate", "2026-12-01 09:00:00" },
            { "LogicRequired", "YES" }, { "FootprintRequired", "YES" },
            { "Status", RequestStatusCodes.StatusRequested.ToString() },
            { "FootprintStatus", RequestStatusCodes.StatusRequested.ToString() }
        };
        return int.Parse(RestEndpoints.AddPartRequest(JsonConvert.SerializeObject(request)));
    }
}
