/*
 * Tests startup and sign-in against a running API. Session signs users in through the login
 * dialog, and its static constructor sets up the controllers, REST settings and status codes
 * before the first sign-in. The unreachable-host test changes global RestConfig values and
 * restores them in finally blocks so later tests reach the real API again.
 */
using TELRERIX.Controllers;
using TELRERIX.Data;
using Xunit;

namespace TELRERIX.Tests;

/// <summary>
///     The start checks the API, then the login dialog signs the user in.
/// </summary>
public class StartTests
{
    [Fact]
    public void StartFindsTheApiAndLogsIn()
    {
        // Sign in first, since the profile and session id checked below exist only afterwards.
        Assert.True(Session.LogIn("librarian", "librarian123"));

        Assert.Equal((true, "pong"), LaunchController.CheckRestServices());
        // Only checks that the version call does not throw.
        LaunchController.GetApiVersion();
        Assert.Equal("librarian", MainController.UserProfile.AccountName);
        Assert.True(MainController.UserProfile.IsLibrarian);
        Assert.False(MainController.UserProfile.IsAdminUser);
        // A non-empty session id shows the login response's session was kept.
        Assert.NotEqual("", HttpConnection.SessionId);
    }

    [Fact]
    public void WrongPasswordIsRefused()
    {
        Assert.False(Session.LogIn("admin", "not-the-password"));
        // AuthorizeUser takes the credentials as JSON and returns null for an unknown user.
        Assert.Null(Form1Controller.AuthorizeUser("{\"username\":\"nobody\",\"password\":\"x\"}"));
    }

    [Fact]
    public void UnreachableApiHostFailsTheCheck()
    {
        var host = RestConfig.TelrerixApiHostname;
        // The .invalid top-level domain never resolves, so the check fails at name lookup.
        RestConfig.TelrerixApiHostname = "no-such-host.invalid";
        try
        {
            var (available, message) = LaunchController.CheckRestServices();
            Assert.False(available);
            Assert.NotEmpty(message);
        }
        finally
        {
            RestConfig.TelrerixApiHostname = host;
        }

        // A refused connection gives an empty ping response.
        var url = RestConfig.TelrerixApiUrl;
        RestConfig.TelrerixApiUrl = "http://localhost:1";
        try
        {
            // PingApi reports the refused connection as unavailable with a fixed message.
            Assert.Equal((false, "The Rest API service is not responding."), NetworkController.PingApi());
        }
        finally
        {
            RestConfig.TelrerixApiUrl = url;
        }
    }
}
