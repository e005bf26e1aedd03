/*
 * Maps request status codes between integers and display text. The public Status fields hold the
 * codes that the controllers compare against. RequestStatusCodeList pairs each code with its text
 * and a third number. Init runs on the first construction or lookup and reassigns the Status
 * fields by matching the list text. Text lookups ignore case, and both lookup directions return a
 * fallback value when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELRERIX.Data.Request;
using log4net;

namespace TELRERIX.Controllers;

/// <summary>
///     Gets and sets various request status codes to and from strings.
/// </summary>
public class RequestStatusCodes
{
    private static readonly ILog Log = LogManager.GetLogger(typeof(RequestStatusCodes));

    /// <summary>
    /// These fields are mutable statics so that Init can overwrite them. With the current list,
    /// every value Init assigns equals its starting value, so the codes stay 0 to 13 as written.
    /// </summary>
    public static int StatusNotRequired = 0;
    public static int StatusRequested = 1;
    public static int StatusHoldForInfo = 2;
    public static int StatusCheckedOut = 3;
    public static int StatusQcReady = 4;
    public static int StatusQcOk = 5;
    public static int StatusQcChangesRequired = 6;
    public static int StatusApproved = 7;
    public static int StatusCancelled = 8;
    public static int StatusReleased = 9;
    public static int StatusQcReviewing = 10;
    /// <summary>
    /// No case in Init handles "Invoiced", so this field always keeps its starting value of 11.
    /// </summary>
    public static int StatusInvoiced = 11;
    public static int StatusReuse = 12;
    public static int StatusPtEntry = 13;

    // There is no replacement for these status code in the future
    [Obsolete("There is no replacement for this element.")]
    public static int STATUS_INVOICED = 11;
    
    
    
    [Obsolete("Internal status codes are deprecated.")]
    public static int STATUS_INT_REQUEST = 14;

    [Obsolete("Internal status codes are deprecated.")]
    public static int STATUS_INT_QC_ALLEGRO = 15;

    [Obsolete("Internal status codes are deprecated.")]
    public static int STATUS_INT_QC_ALTIUM = 16;

    [Obsolete("Internal status codes are deprecated.")]
    public static int STATUS_INT_QC_PADS = 17;

    /// <summary>
    /// Code 18 has no entry in the list, so GetValueFromKey(18) returns an empty string.
    /// </summary>
    public static int STATUS_UPDATE_DESIGN = 18;

    [Obsolete("Internal status codes are deprecated.")]
    public static int STATUS_INT_RELEASE = 19;
    /// <summary>
    /// This class reads only the code and the text of each entry. The third argument differs from
    /// the code in several entries, for example 5 and 6, and it is not used here.
    /// </summary>
    public static List<RequestStatusCode> RequestStatusCodeList { get; } = new()
    {
        new RequestStatusCode(0, "Not Required", 0),
        new RequestStatusCode(1, "Requested", 1),
        new RequestStatusCode(2, "Hold for Info", 2),
        new RequestStatusCode(3, "Checked Out", 3),
        new RequestStatusCode(4, "Ready for QC", 4),
        new RequestStatusCode(5, "QC - Okay", 6),
        new RequestStatusCode(6, "QC-CHG-REQD", 7),
        new RequestStatusCode(7, "Approved", 11),
        new RequestStatusCode(8, "Cancelled", 12),
        new RequestStatusCode(9, "Released", 10),
        new RequestStatusCode(10, "QC - Reviewing", 5),
        new RequestStatusCode(11, "Invoiced", 13),
        new RequestStatusCode(12, "Reuse", 8),
        new RequestStatusCode(13, "PT Entry", 9)
    };
    
    /// <summary>
    /// Once Init has run, this flag makes later constructors and lookups skip the remapping.
    /// </summary>
    private static bool _isInit;

    public RequestStatusCodes()
    {
        if (!_isInit) _isInit = Init();
    }

    public static int GetKeyFromValue(string searchValue)
    {
        if (!_isInit) _isInit = Init();
        // The text is compared after upper-casing, so "checked out" gives 3. Unmatched text gives
        // the int default of 0, which is the same as Not Required. A null search text throws.
        return RequestStatusCodeList
            .Where(item => item.CodeText.ToUpper().Equals(searchValue.ToUpper()))
            .Select(item => item.Code)
            .FirstOrDefault();
    }

    public static string GetValueFromKey(int key)
    {
        if (!_isInit) _isInit = Init();
        // An unknown key gives an empty string rather than null or an exception.
        return RequestStatusCodeList
            .Where(item => item.Code == key)
            .Select(item => item.CodeText).DefaultIfEmpty(string.Empty).First();
    }

    public static int GetKeyFromText(string text)
    {
        return GetKeyFromValue(text);
    }

    private static bool Init()
    {
        Log.Info("Mapping request status codes.");
        // Both "QC - READY" and "READY FOR QC" set StatusQcReady. The list uses "Ready for QC".
        foreach (var item in RequestStatusCodeList)
            switch (item.CodeText.ToUpper())
            {
                case "APPROVED":
                    StatusApproved = item.Code;
                    break;
                case "CANCELLED":
                    StatusCancelled = item.Code;
                    break;
                case "CHECKED OUT":
                    StatusCheckedOut = item.Code;
                    break;
                case "HOLD FOR INFO":
                    StatusHoldForInfo = item.Code;
                    break;
                case "REQUESTED":
                    StatusRequested = item.Code;
                    break;
                case "QC - READY":
                    StatusQcReady = item.Code;
                    break;
                case "QC - REVIEWING":
                    StatusQcReviewing = item.Code;
                    break;
                case "QC - OKAY":
                    StatusQcOk = item.Code;
                    break;
                case "QC-CHG-REQD":
                    StatusQcChangesRequired = item.Code;
                    break;
                case "READY FOR QC":
                    StatusQcReady = item.Code;
                    break;
                case "RELEASED":
                    StatusReleased = item.Code;
                    break;
                case "NOT REQUIRED":
                    StatusNotRequired = item.Code;
                    break;
                case "REUSE":
                    StatusReuse = item.Code;
                    break;
                case "PT ENTRY":
                    StatusPtEntry = item.Code;
                    break;
                // With the current list, only "Invoiced" reaches this warning.
                default:
                    Log.WarnFormat("Unknown status code '" + item.CodeText + "' detected.");
                    break;
            }

        // Init returns true even when some texts were unknown, so it is never retried.
        return true;
    }
}
