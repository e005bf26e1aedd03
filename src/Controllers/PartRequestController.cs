/*
 * Sends part-request data to the REST API and computes the next status of a component. Models and
 * dictionaries are serialised to JSON and passed to RestEndpoints. Replies are either returned as
 * raw strings or parsed back into objects. The state-transition helpers compare against the static
 * codes in RequestStatusCodes, which are read at call time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TELRERIX.Data;
using TELRERIX.Data.Api;
using TELRERIX.Forms;
using TELRERIX.Models;
using log4net;
using Newtonsoft.Json;

namespace TELRERIX.Controllers;

/// <summary>
///     Manages part requests from launching the form to communication with the API.
/// </summary>
public static class PartRequestController
{
    public static string UpdateComponentCheckoutState(int requestId, ComponentUpdateModel part)
    {
        // The server's reply is returned as raw text and is not parsed here.
        return RestEndpoints.UpdatePartCheckOut(requestId, JsonConvert.SerializeObject(part));
    }

    public static string UpdateSchematicComponentState(int requestId, ComponentUpdateModel part)
    {
        return RestEndpoints.UpdateSchematicStatus(requestId, JsonConvert.SerializeObject(part));
    }

    /// <summary>
    /// The check-in path runs Checked Out (3) to Ready for QC (4), and QC - Reviewing (10) to QC -
    /// Okay (5).
    /// </summary>
    public static int GetNextCheckInState(int componentStatus)
    {
        if (componentStatus == RequestStatusCodes.StatusCheckedOut)
            return RequestStatusCodes.StatusQcReady;
        if (componentStatus == RequestStatusCodes.StatusQcReviewing)
            return RequestStatusCodes.StatusQcOk;
        // -1 is not a code in the status list, so it marks that no check-in step exists from the
        // given state.
        return -1;
    }
    
    /// <summary>
    /// For example, Reuse (12) and QC-CHG-REQD (6) both lead to Checked Out (3). QC - Okay (5)
    /// leads to Released (9).
    /// </summary>
    public static int GetNextCheckoutState(int currentState)
    {
        if (currentState == RequestStatusCodes.StatusRequested ||
            currentState == RequestStatusCodes.StatusReuse ||
            currentState == RequestStatusCodes.StatusQcChangesRequired)
            return RequestStatusCodes.StatusCheckedOut;
        if (currentState == RequestStatusCodes.StatusQcReady)
            return RequestStatusCodes.StatusQcReviewing;
        if (currentState == RequestStatusCodes.StatusQcOk)
            return RequestStatusCodes.StatusReleased;
        
        // Any other state comes back unchanged, for example Released (9) gives 9. A caller can
        // detect "no step" by comparing input and output.
        return currentState;
    }

    /// <summary>
    ///     Gets the manufacturer part number.
    /// </summary>
    public static string FindById(int requestId)
    {
        return RestEndpoints.GetRequestPartNumber(requestId);
    }
    
    #region Request Controller functions
    public static Dictionary<string, string> GetRequest(int requestId)
    {
        try
        {
            // Only DataException is caught. A malformed reply makes Json.NET throw a
            // JsonException, which is passed to the caller.
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(RestEndpoints.GetRequest(requestId));
        }
        catch (DataException ex)
        {
            Console.WriteLine(ex.Message);
        }

        // This null is reached only after a DataException has been written to the console.
        return null;
    }

    public static RequestResult Update(Dictionary<string, string> request)
    {
        // The whole dictionary is sent as the update body, and the reply is parsed into a
        // RequestResult.
        return JsonConvert.DeserializeObject<RequestResult>(
            RestEndpoints.UpdateRequestDetails(JsonConvert.SerializeObject(request)));
    }
    #endregion
}
