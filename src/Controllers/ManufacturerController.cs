using System;
using System.Collections.Generic;
using System.Linq;
using TELRERIX.Data;
using TELRERIX.Data.Api;
using log4net;
using Newtonsoft.Json;

namespace TELRERIX.Controllers;

/// <summary>
///     Manages the list of manufacturers used to help build the UI list.
/// </summary>
internal class ManufacturerController
{
    /// <summary>
    /// Shared logger; the list and every operation on it are static.
    /// </summary>
    private static readonly ILog Log = LogManager.GetLogger(typeof(ManufacturerController));

    /// <summary>
    ///     Creates a new <see cref="ManufacturerController" /> object.
    /// </summary>
    public ManufacturerController()
    {
        Log.Debug("Loading the manufacturers list.");
        if (!LoadList()) Log.Error("Unable to load the manufacturer list.");
    }

    /// <summary>
    ///     List of the company names.
    /// </summary>
    public static List<Manufacturer> ManufacturerList { get; private set; }

    /// <summary>
    ///     Adds the company name to the manufacturer list.
    /// </summary>
    /// <returns>True if the company was saved, else false.</returns>
    public static bool Add(string company)
    {
        Log.Debug($"Adding '{company}' to the manufacturers list.");
        if (string.IsNullOrEmpty(company))
        {
            Log.Debug("The supplied company name is null or empty.");
            return false;
        }

        var response = RestEndpoints.AddManufacturer(company);
        // Failure is detected by the substring "error" in the response; on success the whole list
        // is reloaded.
        if (response.Contains("error"))
        {
            Log.WarnFormat("Unable to save new company to manufacturer list.");
            return false;
        }

        LoadList();
        return true;
    }

    /// <summary>
    ///     Deletes a manufacturer record by Id.
    /// </summary>
    /// <param name="key">The primary key of the supplier.</param>
    /// <returns>True for success, else false.</returns>
    public static bool Delete(int key)
    {
        var response = RestEndpoints.DeleteManufacturer(key);
        // Only a response containing "success" counts; the cached list is left unchanged
        // otherwise.
        if (!response.Contains("success")) return false;
        //reload the list of manufacturers
        LoadList();
        return true;
    }

    /// <summary>
    ///     Updates a manufacturer record by Id.
    /// </summary>
    /// <param name="id">The primary key of the supplier.</param>
    /// <param name="company">Name of the company.</param>
    public static bool Update(int id, string company)
    {
        var response = RestEndpoints.UpdateManufacturer(id, company);
        if (!response.Contains("success")) return false;
        //reload the list of manufacturers
        LoadList();
        return true;
    }

    /// <summary>
    ///     Gets the list of manufacturers supported by CADQuest API
    /// </summary>
    /// <returns>List of manufacturer information as <see cref="Manufacturer" /> objects</returns>
    public static List<Manufacturer> GetList()
    {
        if (ManufacturerList == null) LoadList();
        return ManufacturerList;
    }

    /// <summary>
    /// Returns true only when a non-empty response was parsed. A null response leaves the previous
    /// list in place, an empty string leaves it unchanged, and an exception replaces it with an
    /// empty list.
    /// </summary>
    private static bool LoadList()
    {
        var loaded = false;
        try
        {
            var response = RestEndpoints.GetManufacturers();
            if (response == null)
            {
                Log.Warn("API call to get manufacturers names failed.");
                return false;
            }

            if (response != string.Empty)
            {
                ManufacturerList = JsonConvert.DeserializeObject<List<Manufacturer>>(response);
                loaded = true;
                Log.Info($"Loaded {ManufacturerList.Count} company definitions.");
            }
        }
        catch (Exception e)
        {
            Log.Error("Error encountered while retrieving the list of manufacturers.");
            Log.ErrorFormat("The message reported is: " + e.Message);
            ManufacturerList = new List<Manufacturer>();
        }

        return loaded;
    }
}
