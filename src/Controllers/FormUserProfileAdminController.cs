/*
 * Loads a list of user profiles for administration and writes edited details back through
 * RestEndpoints. GetUserList turns each dictionary returned by the name lookup into a UserProfile.
 * UpdateUserDetails sends the editable fields of one user as a JSON object, keyed by that user's
 * ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TELRERIX.Data;
using TELRERIX.Profile;
using log4net;
using Newtonsoft.Json;

namespace TELRERIX.Controllers;

internal static class FormUserProfileAdminController
{
    private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

    /// <summary>
    /// Retrieves a list of users profiles from the REST API.
    /// </summary>
    /// <returns>List[UserProfile]</returns>
    public static List<UserProfile> GetUserList()
    {
        List<UserProfile> userProfileList = new();

        try
        {
            var results = RestEndpoints.GetUserByName("0");
            // Every row must carry all the listed keys and a numeric Id. A missing key or a failed
            // parse throws, and the catch below only logs it, so the caller gets a shorter or
            // empty list instead of an error. The nested Company initializer sets Name on the
            // object UserProfile already holds; it does not create one. Any Locked value other
            // than "0" counts as locked.
            userProfileList.AddRange(results.Select(item => new UserProfile
            {
                Id = int.Parse(item["Id"]),
                AccountName = item["Username"],
                Name = item["Name"],
                Email = item["Email"],
                Company =
                {
                    Name = item["Company"]
                },
                PhoneNumber = item["PhoneNumber"],
                IsAccountLocked = item["Locked"] != "0",
                PrimaryRole = item["PrimaryRole"],
                CadQuestVersion = item["TelrerixVersion"]
            }));
        }
        catch (Exception e)
        {
            Log.ErrorFormat($"Unable to retreive user profiles. Message: {e.Message}");
        }
        
        return userProfileList;
    }

    public static bool UpdateUserDetails(UserProfile user)
    {

        // Locked goes back as "1" or "0". Id and AccountName are not part of the body; the Id is
        // passed as a separate argument.
        var details = new Dictionary<string, string>
        {
            { "Email", user.Email },
            { "Name", user.Name },
            { "Company", user.Company.Name },
            { "PhoneNumber", user.PhoneNumber },
            { "PrimaryRole", user.PrimaryRole },
            {"Locked", user.IsAccountLocked ? "1" : "0"}
        };
        var userString = JsonConvert.SerializeObject(details);
        // Success means the endpoint returned an empty string; any other text gives false.
        return RestEndpoints.UpdateUserAccountDetails(user.Id, userString) == string.Empty;
    }
}
