using System.Collections.Generic;
using System.Windows.Forms;
using TELRERIX.Data;
using TELRERIX.Forms;
using TELRERIX.Utilities;
using log4net;
using Newtonsoft.Json;

using static System.Windows.Forms.FormStartPosition;

namespace TELRERIX.Controllers;

/// <summary>
///     Provides methods for the user accounts.
/// </summary>
internal static class UserAccountController
{
    private const string EncryptionPassPhrase = "ENCRYPTION_PASSPHRASE_PLACEHOLDER";

    private static readonly ILog Log = LogManager.GetLogger(typeof(UserAccountController));

    /// <summary>
    ///     Encrypts the supplied password.
    /// </summary>
    /// <param name="password">The clear text user password.</param>
    /// <returns>The encrypted password.</returns>
    public static string EncryptPassword(string password)
    {
        return Hash.Encrypt(password, EncryptionPassPhrase);
    }

    /// <summary>
    ///     Updates the user account password in Database.
    /// </summary>
    /// <param name="password">The encrypted user password.</param>
    /// <returns>True if succefully changes the password.</returns>
    public static bool UpdatePassword(int userId, string profileName, string password)
    {
        Log.Info("Updating user password.");

        // The payload sends both the profile name and the password.
        var payload = new Dictionary<string, string>
        {
            {"Name", profileName},
            {"Password", password}
        };

        // This is updating not only the password but also the account name
        var response = RestEndpoints.UpdateUserPassword(userId, JsonConvert.SerializeObject(payload));
        if (response.Length == 0)
            return false;
        Log.Warn("Something did not go well");
        return true;
    }

    /// <summary>
    /// Account name and user id are passed to the form through static members, so they must be set
    /// before ShowDialog.
    /// </summary>
    public static bool ChangePasswordDialog(int userId, string userProfileName)
    {
        using var formUserPasswordChange = new FormUserPasswordChange {StartPosition = CenterParent};
        FormUserPasswordChange.AccountName = userProfileName;
        FormUserPasswordChange.UserID = userId;
        var result = formUserPasswordChange.ShowDialog();

        formUserPasswordChange.Close();
        return result == DialogResult.OK;
    }
    
    public static void DeleteUserById(int userId)
    {
        RestEndpoints.DeleteUserById(userId);
    }
    
}
