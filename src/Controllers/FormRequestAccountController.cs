using System.Collections.Generic;
using TELRERIX.Data;
using Newtonsoft.Json;

namespace TELRERIX.Controllers;

internal class FormRequestAccountController
{
    #region Class methods

    /// <summary>
    /// Retrieves user profile by user name from the REST API.
    /// </summary>
    /// <param name="name">The user profile's username.</param>
    /// <returns><see cref="List{T}"/> containing the search results with the first entry pertaining to our user.</returns>
    [System.Obsolete("Use the IsUsernameAvailable() method instead to verify the username is available.")]
    public List<Dictionary<string, string>> GetUserByName(string name)
    {
        return RestEndpoints.GetUserByName(name);
    }    

    
    /// <summary>
    /// Queries the REST API to see if the username is available.
    /// </summary>
    /// <param name="username">The username of the account we're creating.</param>
    /// <returns>True indicates the username is available for use.</returns>
    public static bool IsUsernameAvailable(string username)
    {
        // Throws if the response is not a JSON object or has no "available" key.
        Dictionary<string, string> result = JsonConvert.DeserializeObject<Dictionary<string, string>>(RestEndpoints.IsUsernameAvailable(username));
        // Any value other than "no", including an empty string, counts as available.
        return result["available"] != "no";
    }

    /// <summary>
    /// Adds new user to the system.
    /// </summary>
    /// <param name="userProfile">A json string containing the user profile meta data</param>
    /// <returns>True if there were no errors.</returns>
    public static bool AddUser(string userProfile)
    {
        // Success is only judged by a non-empty result; what the entries hold is not checked.
        return RestEndpoints.AddNewUser(userProfile).Count > 0;
    }

    #endregion
}
